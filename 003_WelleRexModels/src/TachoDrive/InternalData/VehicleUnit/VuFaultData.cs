using System.Xml.Serialization;


namespace WelleRex.Models.TachoDrive.InternalData.VehicleUnit
{

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="VehicleUnit")]
    public class VuFaultData {
        
        private VuFaultRecord[] vuFaultRecordField;
        
        [System.Xml.Serialization.XmlElementAttribute("vuFaultRecord", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public VuFaultRecord[] vuFaultRecord {
            get {
                return this.vuFaultRecordField;
            }
            set {
                this.vuFaultRecordField = value;
            }
        }
    }
}
