namespace WelleRex.Models.FenveNix.InternalData.VehicleUnit {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="VehicleUnit")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class VuCardIWData {
        
        private VuCardIWRecord[] vuCardIWRecordField;
        
        [System.Xml.Serialization.XmlElementAttribute("vuCardIWRecord", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public VuCardIWRecord[] vuCardIWRecord {
            get {
                return this.vuCardIWRecordField;
            }
            set {
                this.vuCardIWRecordField = value;
            }
        }
    }
}
