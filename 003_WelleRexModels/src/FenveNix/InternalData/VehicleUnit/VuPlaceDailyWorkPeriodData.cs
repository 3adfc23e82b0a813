namespace WelleRex.Models.FenveNix.InternalData.VehicleUnit {
    using WelleRex.Models.TachoDrive.InternalData.VehicleUnit;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="VehicleUnit")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class VuPlaceDailyWorkPeriodData {
        
        private VuPlaceDailyWorkPeriodRecord[] vuPlaceDailyWorkPeriodRecordField;
        
        [System.Xml.Serialization.XmlElementAttribute("vuPlaceDailyWorkPeriodRecord", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public VuPlaceDailyWorkPeriodRecord[] vuPlaceDailyWorkPeriodRecord {
            get {
                return this.vuPlaceDailyWorkPeriodRecordField;
            }
            set {
                this.vuPlaceDailyWorkPeriodRecordField = value;
            }
        }
    }
}
