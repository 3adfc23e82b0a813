namespace WelleRex.Models.FenveNix.InternalData.VehicleUnit {
    using WelleRex.Models.TachoDrive.InternalData.VehicleUnit;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="VehicleUnit")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class HolderName {
        
        private Name holderSurnameField;
        
        private Name holderFirstNamesField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Name holderSurname {
            get {
                return this.holderSurnameField;
            }
            set {
                this.holderSurnameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Name holderFirstNames {
            get {
                return this.holderFirstNamesField;
            }
            set {
                this.holderFirstNamesField = value;
            }
        }
    }
}
