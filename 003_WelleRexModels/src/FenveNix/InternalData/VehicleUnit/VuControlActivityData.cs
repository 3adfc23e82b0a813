namespace WelleRex.Models.FenveNix.InternalData.VehicleUnit {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="VehicleUnit")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class VuControlActivityData {
        
        private VuControlActivityRecord[] vuControlActivityRecordField;
        
        [System.Xml.Serialization.XmlElementAttribute("vuControlActivityRecord", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public VuControlActivityRecord[] vuControlActivityRecord {
            get {
                return this.vuControlActivityRecordField;
            }
            set {
                this.vuControlActivityRecordField = value;
            }
        }
    }
}
