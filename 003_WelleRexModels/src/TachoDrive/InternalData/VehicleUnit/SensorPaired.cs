using System.Xml.Serialization;


namespace WelleRex.Models.TachoDrive.InternalData.VehicleUnit
{

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="VehicleUnit")]
    public class SensorPaired {
        
        private SensorSerialNumber sensorSerialNumberField;
        
        private string sensorApprovalNumberField;
        
        private SensorPairingDate sensorPairingDateFirstField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SensorSerialNumber sensorSerialNumber {
            get {
                return this.sensorSerialNumberField;
            }
            set {
                this.sensorSerialNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string sensorApprovalNumber {
            get {
                return this.sensorApprovalNumberField;
            }
            set {
                this.sensorApprovalNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public SensorPairingDate sensorPairingDateFirst {
            get {
                return this.sensorPairingDateFirstField;
            }
            set {
                this.sensorPairingDateFirstField = value;
            }
        }
    }
}
