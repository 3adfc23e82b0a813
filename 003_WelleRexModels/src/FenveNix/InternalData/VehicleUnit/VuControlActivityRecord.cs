namespace WelleRex.Models.FenveNix.InternalData.VehicleUnit {
    using WelleRex.Models.TachoDrive.InternalData.VehicleUnit;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="VehicleUnit")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class VuControlActivityRecord {
        
        private ControlType controlTypeField;
        
        private string controlTimeField;
        
        private FullCardNumber controlCardNumberField;
        
        private string downloadPeriodBeginTimeField;
        
        private string downloadPeriodEndTimeField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ControlType controlType {
            get {
                return this.controlTypeField;
            }
            set {
                this.controlTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string controlTime {
            get {
                return this.controlTimeField;
            }
            set {
                this.controlTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FullCardNumber controlCardNumber {
            get {
                return this.controlCardNumberField;
            }
            set {
                this.controlCardNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string downloadPeriodBeginTime {
            get {
                return this.downloadPeriodBeginTimeField;
            }
            set {
                this.downloadPeriodBeginTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string downloadPeriodEndTime {
            get {
                return this.downloadPeriodEndTimeField;
            }
            set {
                this.downloadPeriodEndTimeField = value;
            }
        }
    }
}
