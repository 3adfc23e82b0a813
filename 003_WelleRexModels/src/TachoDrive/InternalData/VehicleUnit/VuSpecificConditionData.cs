using System.Xml.Serialization;


namespace WelleRex.Models.TachoDrive.InternalData.VehicleUnit
{

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="VehicleUnit")]
    public class VuSpecificConditionData {
        
        private SpecificConditionRecord[] specificConditionRecordField;
        
        [System.Xml.Serialization.XmlElementAttribute("specificConditionRecord", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SpecificConditionRecord[] specificConditionRecord {
            get {
                return this.specificConditionRecordField;
            }
            set {
                this.specificConditionRecordField = value;
            }
        }
    }
}
