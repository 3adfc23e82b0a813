namespace WelleRex.Models.FenveNix.InternalData.VehicleUnit {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="VehicleUnit")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class VuActivityDailyData {
        
        private ActivityChangeInfo[] activityChangeInfoField;
        
        [System.Xml.Serialization.XmlElementAttribute("activityChangeInfo", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ActivityChangeInfo[] activityChangeInfo {
            get {
                return this.activityChangeInfoField;
            }
            set {
                this.activityChangeInfoField = value;
            }
        }
    }
}
