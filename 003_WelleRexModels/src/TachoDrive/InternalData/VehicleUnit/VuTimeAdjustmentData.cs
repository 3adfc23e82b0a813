using System.Xml.Serialization;


namespace WelleRex.Models.TachoDrive.InternalData.VehicleUnit
{

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="VehicleUnit")]
    public class VuTimeAdjustmentData {
        
        private VuTimeAdjustmentRecord[] vuTimeAdjustmentRecordField;
        
        [System.Xml.Serialization.XmlElementAttribute("vuTimeAdjustmentRecord", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public VuTimeAdjustmentRecord[] vuTimeAdjustmentRecord {
            get {
                return this.vuTimeAdjustmentRecordField;
            }
            set {
                this.vuTimeAdjustmentRecordField = value;
            }
        }
    }
}
