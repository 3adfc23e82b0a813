using System.Xml.Serialization;


namespace WelleRex.Models.TachoDrive.InternalData.VehicleUnit
{

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="VehicleUnit")]
    public class VuOverSpeedingControlData {
        
        private string lastOverspeedControlTimeField;
        
        private string firstOverspeedSinceField;
        
        private ushort numberOfOverspeedSinceField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string lastOverspeedControlTime {
            get {
                return this.lastOverspeedControlTimeField;
            }
            set {
                this.lastOverspeedControlTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string firstOverspeedSince {
            get {
                return this.firstOverspeedSinceField;
            }
            set {
                this.firstOverspeedSinceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ushort numberOfOverspeedSince {
            get {
                return this.numberOfOverspeedSinceField;
            }
            set {
                this.numberOfOverspeedSinceField = value;
            }
        }
    }
}
