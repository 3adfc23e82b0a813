using System;
using System.Xml;
using System.Xml.Serialization;

namespace TachiFox_Library.Models.TachoDrive.RemoteCard
{
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public class DriverDataDrivingLicenceInfo
    {

        private string drivingLicenceIssuingAuthorityField;

        private string drivingLicenceIssuingNationField;

        private string drivingLicenceNumberField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string drivingLicenceIssuingAuthority
        {
            get
            {
                return this.drivingLicenceIssuingAuthorityField;
            }
            set
            {
                this.drivingLicenceIssuingAuthorityField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string drivingLicenceIssuingNation
        {
            get
            {
                return this.drivingLicenceIssuingNationField;
            }
            set
            {
                this.drivingLicenceIssuingNationField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string drivingLicenceNumber
        {
            get
            {
                return this.drivingLicenceNumberField;
            }
            set
            {
                this.drivingLicenceNumberField = value;
            }
        }
    }

    /// <remarks/>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class DriverDataIdentification
    {

        private DriverDataIdentificationCardIdentification[] cardIdentificationField;

        private DriverDataIdentificationDriverCardHolderIdentification[] driverCardHolderIdentificationField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CardIdentification", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriverDataIdentificationCardIdentification[] CardIdentification
        {
            get
            {
                return this.cardIdentificationField;
            }
            set
            {
                this.cardIdentificationField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("DriverCardHolderIdentification", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriverDataIdentificationDriverCardHolderIdentification[] DriverCardHolderIdentification
        {
            get
            {
                return this.driverCardHolderIdentificationField;
            }
            set
            {
                this.driverCardHolderIdentificationField = value;
            }
        }
    }

    /// <remarks/>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class DriverDataIdentificationCardIdentification
    {

        private string cardIssuingMemberStateField;

        private string cardIssuingAuthorityNameField;

        private DriverDataIdentificationCardIdentificationCardNumber[] cardNumberField;

        private DriverDataIdentificationCardIdentificationCardIssueDate[] cardIssueDateField;

        private DriverDataIdentificationCardIdentificationCardValidityBegin[] cardValidityBeginField;

        private DriverDataIdentificationCardIdentificationCardExpiryDate[] cardExpiryDateField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CardIssuingMemberState
        {
            get
            {
                return this.cardIssuingMemberStateField;
            }
            set
            {
                this.cardIssuingMemberStateField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CardIssuingAuthorityName
        {
            get
            {
                return this.cardIssuingAuthorityNameField;
            }
            set
            {
                this.cardIssuingAuthorityNameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CardNumber", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriverDataIdentificationCardIdentificationCardNumber[] CardNumber
        {
            get
            {
                return this.cardNumberField;
            }
            set
            {
                this.cardNumberField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CardIssueDate", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriverDataIdentificationCardIdentificationCardIssueDate[] CardIssueDate
        {
            get
            {
                return this.cardIssueDateField;
            }
            set
            {
                this.cardIssueDateField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CardValidityBegin", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriverDataIdentificationCardIdentificationCardValidityBegin[] CardValidityBegin
        {
            get
            {
                return this.cardValidityBeginField;
            }
            set
            {
                this.cardValidityBeginField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CardExpiryDate", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriverDataIdentificationCardIdentificationCardExpiryDate[] CardExpiryDate
        {
            get
            {
                return this.cardExpiryDateField;
            }
            set
            {
                this.cardExpiryDateField = value;
            }
        }
    }

    /// <remarks/>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class DriverDataIdentificationCardIdentificationCardNumber
    {

        private string driverIdentificationField;

        private string cardReplacementIndexField;

        private string cardRenewalIndexField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DriverIdentification
        {
            get
            {
                return this.driverIdentificationField;
            }
            set
            {
                this.driverIdentificationField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CardReplacementIndex
        {
            get
            {
                return this.cardReplacementIndexField;
            }
            set
            {
                this.cardReplacementIndexField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CardRenewalIndex
        {
            get
            {
                return this.cardRenewalIndexField;
            }
            set
            {
                this.cardRenewalIndexField = value;
            }
        }
    }

    /// <remarks/>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class DriverDataIdentificationDriverCardHolderIdentification
    {

        private string cardHolderSurnameField;

        private string cardHolderFirstNamesField;

        private DriverDataIdentificationDriverCardHolderIdentificationCardHolderBirthDate[] cardHolderBirthDateField;

        private DriverDataIdentificationDriverCardHolderIdentificationCardHolderPreferredLanguage[] cardHolderPreferredLanguageField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CardHolderSurname
        {
            get
            {
                return this.cardHolderSurnameField;
            }
            set
            {
                this.cardHolderSurnameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CardHolderFirstNames
        {
            get
            {
                return this.cardHolderFirstNamesField;
            }
            set
            {
                this.cardHolderFirstNamesField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CardHolderBirthDate", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriverDataIdentificationDriverCardHolderIdentificationCardHolderBirthDate[] CardHolderBirthDate
        {
            get
            {
                return this.cardHolderBirthDateField;
            }
            set
            {
                this.cardHolderBirthDateField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CardHolderPreferredLanguage", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriverDataIdentificationDriverCardHolderIdentificationCardHolderPreferredLanguage[] CardHolderPreferredLanguage
        {
            get
            {
                return this.cardHolderPreferredLanguageField;
            }
            set
            {
                this.cardHolderPreferredLanguageField = value;
            }
        }
    }

    /// <remarks/>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class DriverDataIdentificationDriverCardHolderIdentificationCardHolderBirthDate
    {

        private DriverDataIdentificationDriverCardHolderIdentificationCardHolderBirthDateYear1[] year1Field;

        private DriverDataIdentificationDriverCardHolderIdentificationCardHolderBirthDateYear2[] year2Field;

        private DriverDataIdentificationDriverCardHolderIdentificationCardHolderBirthDateMonth[] monthField;

        private DriverDataIdentificationDriverCardHolderIdentificationCardHolderBirthDateDay[] dayField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("year1", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriverDataIdentificationDriverCardHolderIdentificationCardHolderBirthDateYear1[] year1
        {
            get
            {
                return this.year1Field;
            }
            set
            {
                this.year1Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("year2", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriverDataIdentificationDriverCardHolderIdentificationCardHolderBirthDateYear2[] year2
        {
            get
            {
                return this.year2Field;
            }
            set
            {
                this.year2Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("month", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriverDataIdentificationDriverCardHolderIdentificationCardHolderBirthDateMonth[] month
        {
            get
            {
                return this.monthField;
            }
            set
            {
                this.monthField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("day", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriverDataIdentificationDriverCardHolderIdentificationCardHolderBirthDateDay[] day
        {
            get
            {
                return this.dayField;
            }
            set
            {
                this.dayField = value;
            }
        }
    }

    /// <remarks/>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class DriverDataDriverActivityDataDriverCardActivityActivityDailyData
    {

        private DriverDataDriverActivityDataDriverCardActivityActivityDailyDataActivityChangeInfo[] activityChangeInfoField;

        private string dateTimeField;

        private string dailyPresenceCounterField;

        private string distanceField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ActivityChangeInfo", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriverDataDriverActivityDataDriverCardActivityActivityDailyDataActivityChangeInfo[] ActivityChangeInfo
        {
            get
            {
                return this.activityChangeInfoField;
            }
            set
            {
                this.activityChangeInfoField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DateTime
        {
            get
            {
                return this.dateTimeField;
            }
            set
            {
                this.dateTimeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DailyPresenceCounter
        {
            get
            {
                return this.dailyPresenceCounterField;
            }
            set
            {
                this.dailyPresenceCounterField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Distance
        {
            get
            {
                return this.distanceField;
            }
            set
            {
                this.distanceField = value;
            }
        }
    }

    /// <remarks/>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class DriverDataDriverActivityDataDriverCardActivityActivityDailyDataActivityChangeInfo
    {

        private string fileOffsetField;

        private string slotField;

        private string statusField;

        private string insertedField;

        private string activityField;

        private string timeField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FileOffset
        {
            get
            {
                return this.fileOffsetField;
            }
            set
            {
                this.fileOffsetField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Slot
        {
            get
            {
                return this.slotField;
            }
            set
            {
                this.slotField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Status
        {
            get
            {
                return this.statusField;
            }
            set
            {
                this.statusField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Inserted
        {
            get
            {
                return this.insertedField;
            }
            set
            {
                this.insertedField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Activity
        {
            get
            {
                return this.activityField;
            }
            set
            {
                this.activityField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Time
        {
            get
            {
                return this.timeField;
            }
            set
            {
                this.timeField = value;
            }
        }
    }

    /// <remarks/>
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class DriverDataVehiclesUsedCardVehiclesUsedCardVehicleRecord
    {

        private string vehicleOdometerBeginField;

        private string vehicleOdometerEndField;

        private DriverDataVehiclesUsedCardVehiclesUsedCardVehicleRecordVehicleFirstUse[] vehicleFirstUseField;

        private DriverDataVehiclesUsedCardVehiclesUsedCardVehicleRecordVehicleLastUse[] vehicleLastUseField;

        private DriverDataVehiclesUsedCardVehiclesUsedCardVehicleRecordVehicleRegistration[] vehicleRegistrationField;

        private DriverDataVehiclesUsedCardVehiclesUsedCardVehicleRecordVuDataBlockCounter[] vuDataBlockCounterField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VehicleOdometerBegin
        {
            get
            {
                return this.vehicleOdometerBeginField;
            }
            set
            {
                this.vehicleOdometerBeginField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VehicleOdometerEnd
        {
            get
            {
                return this.vehicleOdometerEndField;
            }
            set
            {
                this.vehicleOdometerEndField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("VehicleFirstUse", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriverDataVehiclesUsedCardVehiclesUsedCardVehicleRecordVehicleFirstUse[] VehicleFirstUse
        {
            get
            {
                return this.vehicleFirstUseField;
            }
            set
            {
                this.vehicleFirstUseField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("VehicleLastUse", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriverDataVehiclesUsedCardVehiclesUsedCardVehicleRecordVehicleLastUse[] VehicleLastUse
        {
            get
            {
                return this.vehicleLastUseField;
            }
            set
            {
                this.vehicleLastUseField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("VehicleRegistration", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriverDataVehiclesUsedCardVehiclesUsedCardVehicleRecordVehicleRegistration[] VehicleRegistration
        {
            get
            {
                return this.vehicleRegistrationField;
            }
            set
            {
                this.vehicleRegistrationField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("VuDataBlockCounter", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriverDataVehiclesUsedCardVehiclesUsedCardVehicleRecordVuDataBlockCounter[] VuDataBlockCounter
        {
            get
            {
                return this.vuDataBlockCounterField;
            }
            set
            {
                this.vuDataBlockCounterField = value;
            }
        }
    }
}
