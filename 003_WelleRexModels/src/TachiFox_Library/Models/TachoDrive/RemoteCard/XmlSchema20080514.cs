#pragma warning disable 1591

namespace TachiFox_Library.Models.TachoDrive.RemoteCard {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class DriverDataPlacesCardPlaceDailyWorkPeriodPlaceRecord {
        
        private string entryTypeDailyWorkPeriodField;
        
        private string vehicleOdometerValueField;
        
        private DriverDataPlacesCardPlaceDailyWorkPeriodPlaceRecordEntryTime[] entryTimeField;
        
        private DriverDataPlacesCardPlaceDailyWorkPeriodPlaceRecordDailyWorkPeriodCountry[] dailyWorkPeriodCountryField;
        
        private DriverDataPlacesCardPlaceDailyWorkPeriodPlaceRecordDailyWorkPeriodRegion[] dailyWorkPeriodRegionField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EntryTypeDailyWorkPeriod {
            get {
                return this.entryTypeDailyWorkPeriodField;
            }
            set {
                this.entryTypeDailyWorkPeriodField = value;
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
        public DriverDataPlacesCardPlaceDailyWorkPeriodPlaceRecordEntryTime[] EntryTime {
            get {
                return this.entryTimeField;
            }
            set {
                this.entryTimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("DailyWorkPeriodCountry", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriverDataPlacesCardPlaceDailyWorkPeriodPlaceRecordDailyWorkPeriodCountry[] DailyWorkPeriodCountry {
            get {
                return this.dailyWorkPeriodCountryField;
            }
            set {
                this.dailyWorkPeriodCountryField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("DailyWorkPeriodRegion", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriverDataPlacesCardPlaceDailyWorkPeriodPlaceRecordDailyWorkPeriodRegion[] DailyWorkPeriodRegion {
            get {
                return this.dailyWorkPeriodRegionField;
            }
            set {
                this.dailyWorkPeriodRegionField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class DriverDataCurrentUsage {
        
        private string vehicleRegistrationNumberField;
        
        private DriverDataCurrentUsageSessionOpenTime[] sessionOpenTimeField;
        
        private DriverDataCurrentUsageVehicleRegistrationNation[] vehicleRegistrationNationField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string vehicleRegistrationNumber {
            get {
                return this.vehicleRegistrationNumberField;
            }
            set {
                this.vehicleRegistrationNumberField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("sessionOpenTime", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriverDataCurrentUsageSessionOpenTime[] sessionOpenTime {
            get {
                return this.sessionOpenTimeField;
            }
            set {
                this.sessionOpenTimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("vehicleRegistrationNation", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriverDataCurrentUsageVehicleRegistrationNation[] vehicleRegistrationNation {
            get {
                return this.vehicleRegistrationNationField;
            }
            set {
                this.vehicleRegistrationNationField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class DriverDataControlActivityData {
        
        private string controlTypeField;
        
        private string vehicleRegistrationNationField;
        
        private string vehicleRegistrationNumberField;
        
        private DriverDataControlActivityDataControlTime[] controlTimeField;
        
        private DriverDataControlActivityDataFullCardNumber[] fullCardNumberField;
        
        private DriverDataControlActivityDataControlDownloadPeriodBegin[] controlDownloadPeriodBeginField;
        
        private DriverDataControlActivityDataControlDownloadPeriodEnd[] controlDownloadPeriodEndField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string controlType {
            get {
                return this.controlTypeField;
            }
            set {
                this.controlTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string vehicleRegistrationNation {
            get {
                return this.vehicleRegistrationNationField;
            }
            set {
                this.vehicleRegistrationNationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string vehicleRegistrationNumber {
            get {
                return this.vehicleRegistrationNumberField;
            }
            set {
                this.vehicleRegistrationNumberField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("controlTime", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriverDataControlActivityDataControlTime[] controlTime {
            get {
                return this.controlTimeField;
            }
            set {
                this.controlTimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("FullCardNumber", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriverDataControlActivityDataFullCardNumber[] FullCardNumber {
            get {
                return this.fullCardNumberField;
            }
            set {
                this.fullCardNumberField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("controlDownloadPeriodBegin", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriverDataControlActivityDataControlDownloadPeriodBegin[] controlDownloadPeriodBegin {
            get {
                return this.controlDownloadPeriodBeginField;
            }
            set {
                this.controlDownloadPeriodBeginField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("controlDownloadPeriodEnd", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriverDataControlActivityDataControlDownloadPeriodEnd[] controlDownloadPeriodEnd {
            get {
                return this.controlDownloadPeriodEndField;
            }
            set {
                this.controlDownloadPeriodEndField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class DriverDataControlActivityDataFullCardNumber {
        
        private string cardTypeField;
        
        private string cardIssuingMemberStateField;
        
        private string cardNumberField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string cardType {
            get {
                return this.cardTypeField;
            }
            set {
                this.cardTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string cardIssuingMemberState {
            get {
                return this.cardIssuingMemberStateField;
            }
            set {
                this.cardIssuingMemberStateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string cardNumber {
            get {
                return this.cardNumberField;
            }
            set {
                this.cardNumberField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class VehicleRegistrationIdentification {
        
        private string vehicleRegistrationNationField;
        
        private string vehicleRegistrationNumberField;
        
        private string vehicleCharacteristicConstantField;
        
        private string constantOfRecordingEquipmentField;
        
        private string tyreCircumferenceField;
        
        private string tyreSizeField;
        
        private string authorisedSpeedField;
        
        private string oldOdometerValueField;
        
        private string newOdometerValueField;
        
        private VehicleRegistrationIdentificationOldTimeValue[] oldTimeValueField;
        
        private VehicleRegistrationIdentificationNewTimeValue[] newTimeValueField;
        
        private VehicleRegistrationIdentificationNextCalibrationDate[] nextCalibrationDateField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VehicleRegistrationNation {
            get {
                return this.vehicleRegistrationNationField;
            }
            set {
                this.vehicleRegistrationNationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VehicleRegistrationNumber {
            get {
                return this.vehicleRegistrationNumberField;
            }
            set {
                this.vehicleRegistrationNumberField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VehicleCharacteristicConstant {
            get {
                return this.vehicleCharacteristicConstantField;
            }
            set {
                this.vehicleCharacteristicConstantField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ConstantOfRecordingEquipment {
            get {
                return this.constantOfRecordingEquipmentField;
            }
            set {
                this.constantOfRecordingEquipmentField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TyreCircumference {
            get {
                return this.tyreCircumferenceField;
            }
            set {
                this.tyreCircumferenceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TyreSize {
            get {
                return this.tyreSizeField;
            }
            set {
                this.tyreSizeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string AuthorisedSpeed {
            get {
                return this.authorisedSpeedField;
            }
            set {
                this.authorisedSpeedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string OldOdometerValue {
            get {
                return this.oldOdometerValueField;
            }
            set {
                this.oldOdometerValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string NewOdometerValue {
            get {
                return this.newOdometerValueField;
            }
            set {
                this.newOdometerValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("OldTimeValue", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public VehicleRegistrationIdentificationOldTimeValue[] OldTimeValue {
            get {
                return this.oldTimeValueField;
            }
            set {
                this.oldTimeValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("NewTimeValue", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public VehicleRegistrationIdentificationNewTimeValue[] NewTimeValue {
            get {
                return this.newTimeValueField;
            }
            set {
                this.newTimeValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("NextCalibrationDate", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public VehicleRegistrationIdentificationNextCalibrationDate[] NextCalibrationDate {
            get {
                return this.nextCalibrationDateField;
            }
            set {
                this.nextCalibrationDateField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class Tachodata {
        
        private object[] itemsField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CardWithdrawalTime", typeof(CardWithdrawalTime))]
        [System.Xml.Serialization.XmlElementAttribute("FullCardNumber", typeof(FullCardNumber), IsNullable=true)]
        [System.Xml.Serialization.XmlElementAttribute("TransferDataActivities", typeof(TachodataTransferDataActivities), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlElementAttribute("TransferDataEventsAndFaults", typeof(TachodataTransferDataEventsAndFaults), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlElementAttribute("TransferDataOverview", typeof(TachodataTransferDataOverview), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlElementAttribute("TransferDataTechnicalData", typeof(TachodataTransferDataTechnicalData), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlElementAttribute("TransferDetailedSpeed", typeof(TachodataTransferDetailedSpeed), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlElementAttribute("VehicleRegistrationIdentification", typeof(VehicleRegistrationIdentification))]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class TachodataTransferDataActivities {
        
        private string odometerValueMidnightField;
        
        private string specificConditionsField;
        
        private string signatureField;
        
        private TachodataTransferDataActivitiesActivityDate[] activityDateField;
        
        private TachodataTransferDataActivitiesCardIWDataCardIWRecord[] cardIWDataField;
        
        private TachodataTransferDataActivitiesVuActivityDailyDataActivityChangeInfo[] vuActivityDailyDataField;
        
        private TachodataTransferDataActivitiesVuPlaceDailyWorkPeriodData[] vuPlaceDailyWorkPeriodDataField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string OdometerValueMidnight {
            get {
                return this.odometerValueMidnightField;
            }
            set {
                this.odometerValueMidnightField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SpecificConditions {
            get {
                return this.specificConditionsField;
            }
            set {
                this.specificConditionsField = value;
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
        [System.Xml.Serialization.XmlElementAttribute("ActivityDate", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TachodataTransferDataActivitiesActivityDate[] ActivityDate {
            get {
                return this.activityDateField;
            }
            set {
                this.activityDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("CardIWRecord", typeof(TachodataTransferDataActivitiesCardIWDataCardIWRecord), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public TachodataTransferDataActivitiesCardIWDataCardIWRecord[] CardIWData {
            get {
                return this.cardIWDataField;
            }
            set {
                this.cardIWDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ActivityChangeInfo", typeof(TachodataTransferDataActivitiesVuActivityDailyDataActivityChangeInfo), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public TachodataTransferDataActivitiesVuActivityDailyDataActivityChangeInfo[] VuActivityDailyData {
            get {
                return this.vuActivityDailyDataField;
            }
            set {
                this.vuActivityDailyDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("VuPlaceDailyWorkPeriodData", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public TachodataTransferDataActivitiesVuPlaceDailyWorkPeriodData[] VuPlaceDailyWorkPeriodData {
            get {
                return this.vuPlaceDailyWorkPeriodDataField;
            }
            set {
                this.vuPlaceDailyWorkPeriodDataField = value;
            }
        }
    }
}
