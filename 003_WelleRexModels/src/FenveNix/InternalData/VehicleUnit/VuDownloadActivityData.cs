namespace WelleRex.Models.FenveNix.InternalData.VehicleUnit {
    using WelleRex.Models.TachoDrive.InternalData.VehicleUnit;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="VehicleUnit")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class VuDownloadActivityData {
        
        private string downloadingTimeField;
        
        private FullCardNumber fullCardNumberField;
        
        private Name companyOrWorkshopNameField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string downloadingTime {
            get {
                return this.downloadingTimeField;
            }
            set {
                this.downloadingTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FullCardNumber fullCardNumber {
            get {
                return this.fullCardNumberField;
            }
            set {
                this.fullCardNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Name companyOrWorkshopName {
            get {
                return this.companyOrWorkshopNameField;
            }
            set {
                this.companyOrWorkshopNameField = value;
            }
        }
    }
}
