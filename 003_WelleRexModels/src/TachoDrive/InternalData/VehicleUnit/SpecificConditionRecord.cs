using System.Xml.Serialization;


namespace WelleRex.Models.TachoDrive.InternalData.VehicleUnit
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="VehicleUnit")]
    public class SpecificConditionRecord {
        
        private string entryTimeField;
        
        private ushort specificConditionTypeField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string entryTime {
            get {
                return this.entryTimeField;
            }
            set {
                this.entryTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ushort specificConditionType {
            get {
                return this.specificConditionTypeField;
            }
            set {
                this.specificConditionTypeField = value;
            }
        }
    }
}
