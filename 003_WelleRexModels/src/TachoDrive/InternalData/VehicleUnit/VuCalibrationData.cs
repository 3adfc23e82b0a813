using System.Xml.Serialization;

namespace WelleRex.Models.TachoDrive.InternalData.VehicleUnit
{

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="VehicleUnit")]
    public class VuCalibrationData {
        
        private VuCalibrationRecord[] vuCalibrationRecordField;
        
        [System.Xml.Serialization.XmlElementAttribute("vuCalibrationRecord", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public VuCalibrationRecord[] vuCalibrationRecord {
            get {
                return this.vuCalibrationRecordField;
            }
            set {
                this.vuCalibrationRecordField = value;
            }
        }
    }
}
