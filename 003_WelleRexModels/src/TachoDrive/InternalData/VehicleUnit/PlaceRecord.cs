using System.Xml.Serialization;


namespace WelleRex.Models.TachoDrive.InternalData.VehicleUnit
{

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="VehicleUnit")]
    public class PlaceRecord {
        
        private string entryTimeField;
        
        private ushort entryTypeDailyWorkPeriodField;
        
        private ushort dailyWorkPeriodCountryField;
        
        private ushort dailyWorkPeriodRegionField;
        
        private uint vehicleOdometerValueField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string entryTime {
            get {
                return this.entryTimeField;
            }
            set {
                this.entryTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ushort entryTypeDailyWorkPeriod {
            get {
                return this.entryTypeDailyWorkPeriodField;
            }
            set {
                this.entryTypeDailyWorkPeriodField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ushort dailyWorkPeriodCountry {
            get {
                return this.dailyWorkPeriodCountryField;
            }
            set {
                this.dailyWorkPeriodCountryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ushort dailyWorkPeriodRegion {
            get {
                return this.dailyWorkPeriodRegionField;
            }
            set {
                this.dailyWorkPeriodRegionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public uint vehicleOdometerValue {
            get {
                return this.vehicleOdometerValueField;
            }
            set {
                this.vehicleOdometerValueField = value;
            }
        }
    }
}
