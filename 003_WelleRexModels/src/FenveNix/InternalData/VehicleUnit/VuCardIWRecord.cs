namespace WelleRex.Models.FenveNix.InternalData.VehicleUnit {
    using WelleRex.Models.TachoDrive.InternalData.VehicleUnit;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="VehicleUnit")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class VuCardIWRecord {
        
        private HolderName cardHolderNameField;
        
        private FullCardNumber fullCardNumberField;
        
        private string cardExpiryDateField;
        
        private string cardInsertionTimeField;
        
        private uint vehicleOdometerValueAtInsertionField;
        
        private ushort cardSlotNumberField;
        
        private string cardWithdrawalTimeField;
        
        private uint vehicleOdometerValueAtWithdrawalField;
        
        private PreviousVehicleInfo previousVehicleInfoField;
        
        private bool manualInputFlagField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public HolderName cardHolderName {
            get {
                return this.cardHolderNameField;
            }
            set {
                this.cardHolderNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FullCardNumber fullCardNumber {
            get {
                return this.fullCardNumberField;
            }
            set {
                this.fullCardNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string cardExpiryDate {
            get {
                return this.cardExpiryDateField;
            }
            set {
                this.cardExpiryDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string cardInsertionTime {
            get {
                return this.cardInsertionTimeField;
            }
            set {
                this.cardInsertionTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public uint vehicleOdometerValueAtInsertion {
            get {
                return this.vehicleOdometerValueAtInsertionField;
            }
            set {
                this.vehicleOdometerValueAtInsertionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ushort cardSlotNumber {
            get {
                return this.cardSlotNumberField;
            }
            set {
                this.cardSlotNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string cardWithdrawalTime {
            get {
                return this.cardWithdrawalTimeField;
            }
            set {
                this.cardWithdrawalTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public uint vehicleOdometerValueAtWithdrawal {
            get {
                return this.vehicleOdometerValueAtWithdrawalField;
            }
            set {
                this.vehicleOdometerValueAtWithdrawalField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public PreviousVehicleInfo previousVehicleInfo {
            get {
                return this.previousVehicleInfoField;
            }
            set {
                this.previousVehicleInfoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool manualInputFlag {
            get {
                return this.manualInputFlagField;
            }
            set {
                this.manualInputFlagField = value;
            }
        }
    }
}
