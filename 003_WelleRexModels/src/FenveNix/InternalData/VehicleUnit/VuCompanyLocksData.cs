namespace WelleRex.Models.FenveNix.InternalData.VehicleUnit {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="VehicleUnit")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class VuCompanyLocksData {
        
        private VuCompanyLocksRecord[] vuCompanyLocksRecordField;
        
        [System.Xml.Serialization.XmlElementAttribute("vuCompanyLocksRecord", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public VuCompanyLocksRecord[] vuCompanyLocksRecord {
            get {
                return this.vuCompanyLocksRecordField;
            }
            set {
                this.vuCompanyLocksRecordField = value;
            }
        }
    }
}
