using System.Xml.Serialization;


namespace WelleRex.Models.TachoDrive.InternalData.VehicleUnit
{

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="VehicleUnit")]
    public class VuEventData {
        
        private VuEventRecord[] vuEventRecordField;
        
        [System.Xml.Serialization.XmlElementAttribute("vuEventRecord", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public VuEventRecord[] vuEventRecord {
            get {
                return this.vuEventRecordField;
            }
            set {
                this.vuEventRecordField = value;
            }
        }
    }
}
