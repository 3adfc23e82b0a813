namespace WelleRex.Models.FenveNix.InternalData.VehicleUnit {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="VehicleUnit")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class VuDownloadablePeriod {
        
        private string minDownloadableTimeField;
        
        private string maxDownloadableTimeField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string minDownloadableTime {
            get {
                return this.minDownloadableTimeField;
            }
            set {
                this.minDownloadableTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string maxDownloadableTime {
            get {
                return this.maxDownloadableTimeField;
            }
            set {
                this.maxDownloadableTimeField = value;
            }
        }
    }
}
