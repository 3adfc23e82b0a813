namespace WelleRex.Models.FenveNix.InternalData.VehicleUnit {
    using WelleRex.Models.TachoDrive.InternalData.VehicleUnit;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="VehicleUnit")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class PreviousVehicleInfo {
        
        private VehicleRegistrationIdentification vehicleRegistrationIdentificationField;
        
        private string cardWithdrawalTimeField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public VehicleRegistrationIdentification vehicleRegistrationIdentification {
            get {
                return this.vehicleRegistrationIdentificationField;
            }
            set {
                this.vehicleRegistrationIdentificationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string cardWithdrawalTime {
            get {
                return this.cardWithdrawalTimeField;
            }
            set {
                this.cardWithdrawalTimeField = value;
            }
        }
    }
}
