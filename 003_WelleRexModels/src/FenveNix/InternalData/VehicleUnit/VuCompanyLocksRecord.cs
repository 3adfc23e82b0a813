namespace WelleRex.Models.FenveNix.InternalData.VehicleUnit {
    using WelleRex.Models.TachoDrive.InternalData.VehicleUnit;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="VehicleUnit")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class VuCompanyLocksRecord {
        
        private string lockInTimeField;
        
        private string lockOutTimeField;
        
        private Name companyNameField;
        
        private Address companyAddressField;
        
        private FullCardNumber companyCardNumberField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string lockInTime {
            get {
                return this.lockInTimeField;
            }
            set {
                this.lockInTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string lockOutTime {
            get {
                return this.lockOutTimeField;
            }
            set {
                this.lockOutTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Name companyName {
            get {
                return this.companyNameField;
            }
            set {
                this.companyNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Address companyAddress {
            get {
                return this.companyAddressField;
            }
            set {
                this.companyAddressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FullCardNumber companyCardNumber {
            get {
                return this.companyCardNumberField;
            }
            set {
                this.companyCardNumberField = value;
            }
        }
    }
}
