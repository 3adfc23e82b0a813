namespace TachiFox_Library.Models.TachoDrive.RemoteCard {
    using System.Xml.Serialization;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class TachodataTransferDataActivitiesVuActivityDailyDataActivityChangeInfo {
        
        private string fileOffsetField;
        
        private string slotField;
        
        private string statusField;
        
        private string insertedField;
        
        private string activityField;
        
        private string timeField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FileOffset {
            get {
                return this.fileOffsetField;
            }
            set {
                this.fileOffsetField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Slot {
            get {
                return this.slotField;
            }
            set {
                this.slotField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Inserted {
            get {
                return this.insertedField;
            }
            set {
                this.insertedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Activity {
            get {
                return this.activityField;
            }
            set {
                this.activityField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Time {
            get {
                return this.timeField;
            }
            set {
                this.timeField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class TachodataTransferDataEventsAndFaults {
        
        private string vuFaultDataField;
        
        private string vuTimeAdjustmentDataField;
        
        private string signatureField;
        
        private TachodataTransferDataEventsAndFaultsVuEventDataDataBlock[] vuEventDataField;
        
        private TachodataTransferDataEventsAndFaultsOverspeedingControlData[] overspeedingControlDataField;

        private TachodataTransferDataEventsAndFaultsVuOverspeedingEventData[] vuOverspeedingEventDataField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VuFaultData {
            get {
                return this.vuFaultDataField;
            }
            set {
                this.vuFaultDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VuTimeAdjustmentData {
            get {
                return this.vuTimeAdjustmentDataField;
            }
            set {
                this.vuTimeAdjustmentDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Signature {
            get {
                return this.signatureField;
            }
            set {
                this.signatureField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("DataBlock", typeof(TachodataTransferDataEventsAndFaultsVuEventDataDataBlock), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public TachodataTransferDataEventsAndFaultsVuEventDataDataBlock[] VuEventData {
            get {
                return this.vuEventDataField;
            }
            set {
                this.vuEventDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("OverspeedingControlData", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TachodataTransferDataEventsAndFaultsOverspeedingControlData[] OverspeedingControlData {
            get {
                return this.overspeedingControlDataField;
            }
            set {
                this.overspeedingControlDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("VuOverspeedingEventData", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TachodataTransferDataEventsAndFaultsVuOverspeedingEventData[] VuOverspeedingEventData
        {
            get
            {
                return this.vuOverspeedingEventDataField;
            }
            set
            {
                this.vuOverspeedingEventDataField = value;
            }
        }
    }

    ///<remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class TachodataTransferDataEventsAndFaultsOverspeedingControlData
    {

        private string numberOfOverspeedSinceField;

        private TachodataTransferDataEventsAndFaultsOverspeedingControlDataLastOverspeedControlTime[] lastOverspeedControlTimeField;

        private TachodataTransferDataEventsAndFaultsOverspeedingControlDataFirstOverspeedSince[] firstOverspeedSinceField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string NumberOfOverspeedSince
        {
            get
            {
                return this.numberOfOverspeedSinceField;
            }
            set
            {
                this.numberOfOverspeedSinceField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("LastOverspeedControlTime", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TachodataTransferDataEventsAndFaultsOverspeedingControlDataLastOverspeedControlTime[] LastOverspeedControlTime
        {
            get
            {
                return this.lastOverspeedControlTimeField;
            }
            set
            {
                this.lastOverspeedControlTimeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("FirstOverspeedSince", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TachodataTransferDataEventsAndFaultsOverspeedingControlDataFirstOverspeedSince[] FirstOverspeedSince
        {
            get
            {
                return this.firstOverspeedSinceField;
            }
            set
            {
                this.firstOverspeedSinceField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class TachodataTransferDataEventsAndFaultsVuOverspeedingEventData
    {

        private TachodataTransferDataEventsAndFaultsVuOverspeedingEventDataEventType[] eventTypeField;

        private TachodataTransferDataEventsAndFaultsVuOverspeedingEventDataEventRecordPurpose[] eventRecordPurposeField;

        private TachodataTransferDataEventsAndFaultsVuOverspeedingEventDataEventBeginTime[] eventBeginTimeField;

        private TachodataTransferDataEventsAndFaultsVuOverspeedingEventDataEventEndTime[] eventEndTimeField;

        private TachodataTransferDataEventsAndFaultsVuOverspeedingEventDataMaxSpeedValue[] maxSpeedValueField;

        private TachodataTransferDataEventsAndFaultsVuOverspeedingEventDataAverageSpeedValue[] averageSpeedValueField;

        private TachodataTransferDataEventsAndFaultsVuOverspeedingEventDataCardNumberDriverSlotBegin[] cardNumberDriverSlotBeginField;

        private TachodataTransferDataEventsAndFaultsVuOverspeedingEventDataSimilarEventsNumber[] similarEventsNumberField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("EventType", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
        public TachodataTransferDataEventsAndFaultsVuOverspeedingEventDataEventType[] EventType
        {
            get
            {
                return this.eventTypeField;
            }
            set
            {
                this.eventTypeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("EventRecordPurpose", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
        public TachodataTransferDataEventsAndFaultsVuOverspeedingEventDataEventRecordPurpose[] EventRecordPurpose
        {
            get
            {
                return this.eventRecordPurposeField;
            }
            set
            {
                this.eventRecordPurposeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("EventBeginTime", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TachodataTransferDataEventsAndFaultsVuOverspeedingEventDataEventBeginTime[] EventBeginTime
        {
            get
            {
                return this.eventBeginTimeField;
            }
            set
            {
                this.eventBeginTimeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("EventEndTime", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TachodataTransferDataEventsAndFaultsVuOverspeedingEventDataEventEndTime[] EventEndTime
        {
            get
            {
                return this.eventEndTimeField;
            }
            set
            {
                this.eventEndTimeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("MaxSpeedValue", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
        public TachodataTransferDataEventsAndFaultsVuOverspeedingEventDataMaxSpeedValue[] MaxSpeedValue
        {
            get
            {
                return this.maxSpeedValueField;
            }
            set
            {
                this.maxSpeedValueField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("AverageSpeedValue", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
        public TachodataTransferDataEventsAndFaultsVuOverspeedingEventDataAverageSpeedValue[] AverageSpeedValue
        {
            get
            {
                return this.averageSpeedValueField;
            }
            set
            {
                this.averageSpeedValueField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CardNumberDriverSlotBegin", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
        public TachodataTransferDataEventsAndFaultsVuOverspeedingEventDataCardNumberDriverSlotBegin[] CardNumberDriverSlotBegin
        {
            get
            {
                return this.cardNumberDriverSlotBeginField;
            }
            set
            {
                this.cardNumberDriverSlotBeginField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("SimilarEventsNumber", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
        public TachodataTransferDataEventsAndFaultsVuOverspeedingEventDataSimilarEventsNumber[] SimilarEventsNumber
        {
            get
            {
                return this.similarEventsNumberField;
            }
            set
            {
                this.similarEventsNumberField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class TachodataTransferDataActivitiesVuPlaceDailyWorkPeriodDataPlaceRecord {
        
        private string entryTypeField;
        
        private string dailyWorkPeriodCountryField;
        
        private string dailyWorkPeriodRegionField;
        
        private string vehicleOdometerValueField;
        
        private TachodataTransferDataActivitiesVuPlaceDailyWorkPeriodDataPlaceRecordEntryTime[] entryTimeField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EntryType {
            get {
                return this.entryTypeField;
            }
            set {
                this.entryTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DailyWorkPeriodCountry {
            get {
                return this.dailyWorkPeriodCountryField;
            }
            set {
                this.dailyWorkPeriodCountryField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DailyWorkPeriodRegion {
            get {
                return this.dailyWorkPeriodRegionField;
            }
            set {
                this.dailyWorkPeriodRegionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VehicleOdometerValue {
            get {
                return this.vehicleOdometerValueField;
            }
            set {
                this.vehicleOdometerValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("EntryTime", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TachodataTransferDataActivitiesVuPlaceDailyWorkPeriodDataPlaceRecordEntryTime[] EntryTime {
            get {
                return this.entryTimeField;
            }
            set {
                this.entryTimeField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class TachodataTransferDataActivitiesCardIWDataCardIWRecord {
        
        private string vehicleOdometerValueAtInsertionField;
        
        private string cardSlotNumberField;
        
        private string vehicleOdometerValueAtWithdrawalField;
        
        private string manualInputFlagField;
        
        private TachodataTransferDataActivitiesCardIWDataCardIWRecordCardHolderName[] cardHolderNameField;
        
        private FullCardNumber[] fullCardNumberField;
        
        private TachodataTransferDataActivitiesCardIWDataCardIWRecordCardExpiryDate[] cardExpiryDateField;
        
        private TachodataTransferDataActivitiesCardIWDataCardIWRecordCardInsertionTime[] cardInsertionTimeField;
        
        private CardWithdrawalTime[] cardWithdrawalTimeField;
        
        private TachodataTransferDataActivitiesCardIWDataCardIWRecordPreviousVehicleInfo[] previousVehicleInfoField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VehicleOdometerValueAtInsertion {
            get {
                return this.vehicleOdometerValueAtInsertionField;
            }
            set {
                this.vehicleOdometerValueAtInsertionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CardSlotNumber {
            get {
                return this.cardSlotNumberField;
            }
            set {
                this.cardSlotNumberField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VehicleOdometerValueAtWithdrawal {
            get {
                return this.vehicleOdometerValueAtWithdrawalField;
            }
            set {
                this.vehicleOdometerValueAtWithdrawalField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ManualInputFlag {
            get {
                return this.manualInputFlagField;
            }
            set {
                this.manualInputFlagField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CardHolderName", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TachodataTransferDataActivitiesCardIWDataCardIWRecordCardHolderName[] CardHolderName {
            get {
                return this.cardHolderNameField;
            }
            set {
                this.cardHolderNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("FullCardNumber", IsNullable=true)]
        public FullCardNumber[] FullCardNumber {
            get {
                return this.fullCardNumberField;
            }
            set {
                this.fullCardNumberField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CardExpiryDate", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TachodataTransferDataActivitiesCardIWDataCardIWRecordCardExpiryDate[] CardExpiryDate {
            get {
                return this.cardExpiryDateField;
            }
            set {
                this.cardExpiryDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CardInsertionTime", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TachodataTransferDataActivitiesCardIWDataCardIWRecordCardInsertionTime[] CardInsertionTime {
            get {
                return this.cardInsertionTimeField;
            }
            set {
                this.cardInsertionTimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CardWithdrawalTime")]
        public CardWithdrawalTime[] CardWithdrawalTime {
            get {
                return this.cardWithdrawalTimeField;
            }
            set {
                this.cardWithdrawalTimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("PreviousVehicleInfo", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TachodataTransferDataActivitiesCardIWDataCardIWRecordPreviousVehicleInfo[] PreviousVehicleInfo {
            get {
                return this.previousVehicleInfoField;
            }
            set {
                this.previousVehicleInfoField = value;
            }
        }
    }
}
