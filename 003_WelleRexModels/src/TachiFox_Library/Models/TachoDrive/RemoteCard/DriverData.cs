using System;
using System.Xml.Serialization;

namespace TachiFox_Library.Models.TachoDrive.RemoteCard
{
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class DriverData
    {
        
        private string eventsDataField;
        
        private string faultsDataField;
        
        private string specificConditionsField;
        
        private DriverDataICC[] iCCField;
        
        private DriverDataIC[] icField;
        
        private DriverDataApplicationIdentification[] applicationIdentificationField;
        
        private DriverDataCardCertificateCardCertificateData[] cardCertificateField;
        
        private DriverDataCACertificateCACertificateData[] cACertificateField;
        
        private DriverDataIdentification[] identificationField;
        
        private DriverDataCardDownloadLastCardDownload[] cardDownloadField;
        
        private DriverDataDrivingLicenceInfo[] drivingLicenceInfoField;
        
        private DriverDataDriverActivityDataDriverCardActivity[] driverActivityDataField;
        
        private DriverDataVehiclesUsed[] vehiclesUsedField;
        
        private DriverDataPlaces[] placesField;
        
        private DriverDataCurrentUsage[] currentUsageField;
        
        private DriverDataControlActivityData[] controlActivityDataField;


        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EventsData
        {
            get
            {
                return this.eventsDataField;
            }
            set
            {
                this.eventsDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FaultsData
        {
            get
            {
                return this.faultsDataField;
            }
            set
            {
                this.faultsDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SpecificConditions
        {
            get
            {
                return this.specificConditionsField;
            }
            set
            {
                this.specificConditionsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ICC", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriverDataICC[] ICC
        {
            get
            {
                return this.iCCField;
            }
            set
            {
                this.iCCField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("IC", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriverDataIC[] IC
        {
            get
            {
                return this.icField;
            }
            set
            {
                this.icField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ApplicationIdentification", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriverDataApplicationIdentification[] ApplicationIdentification
        {
            get
            {
                return this.applicationIdentificationField;
            }
            set
            {
                this.applicationIdentificationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("CardCertificateData", typeof(DriverDataCardCertificateCardCertificateData), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public DriverDataCardCertificateCardCertificateData[] CardCertificate
        {
            get
            {
                return this.cardCertificateField;
            }
            set
            {
                this.cardCertificateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("CACertificateData", typeof(DriverDataCACertificateCACertificateData), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public DriverDataCACertificateCACertificateData[] CACertificate
        {
            get
            {
                return this.cACertificateField;
            }
            set
            {
                this.cACertificateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Identification", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriverDataIdentification[] Identification
        {
            get
            {
                return this.identificationField;
            }
            set
            {
                this.identificationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("LastCardDownload", typeof(DriverDataCardDownloadLastCardDownload), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public DriverDataCardDownloadLastCardDownload[] CardDownload
        {
            get
            {
                return this.cardDownloadField;
            }
            set
            {
                this.cardDownloadField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("DrivingLicenceInfo", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriverDataDrivingLicenceInfo[] DrivingLicenceInfo
        {
            get
            {
                return this.drivingLicenceInfoField;
            }
            set
            {
                this.drivingLicenceInfoField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("DriverCardActivity", typeof(DriverDataDriverActivityDataDriverCardActivity), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public DriverDataDriverActivityDataDriverCardActivity[] DriverActivityData
        {
            get
            {
                return this.driverActivityDataField;
            }
            set
            {
                this.driverActivityDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("VehiclesUsed", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriverDataVehiclesUsed[] VehiclesUsed
        {
            get
            {
                return this.vehiclesUsedField;
            }
            set
            {
                this.vehiclesUsedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Places", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriverDataPlaces[] Places
        {
            get
            {
                return this.placesField;
            }
            set
            {
                this.placesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CurrentUsage", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriverDataCurrentUsage[] CurrentUsage
        {
            get
            {
                return this.currentUsageField;
            }
            set
            {
                this.currentUsageField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ControlActivityData", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriverDataControlActivityData[] ControlActivityData
        {
            get
            {
                return this.controlActivityDataField;
            }
            set
            {
                this.controlActivityDataField = value;
            }
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class DriverDataICC
    {
        
        private DriverDataICCClockStop[] clockStopField;
        
        private DriverDataICCCardExtendedSerialNumber[] cardExtendedSerialNumberField;
        
        private DriverDataICCCardApprovalNumber[] cardApprovalNumberField;
        
        private DriverDataICCCardPersonaliserId[] cardPersonaliserIdField;
        
        private DriverDataICCEmbedderIcAssemblerId[] embedderIcAssemblerIdField;
        
        private DriverDataICCIcIdentifier[] icIdentifierField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ClockStop", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriverDataICCClockStop[] ClockStop
        {
            get
            {
                return this.clockStopField;
            }
            set
            {
                this.clockStopField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CardExtendedSerialNumber", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public DriverDataICCCardExtendedSerialNumber[] CardExtendedSerialNumber
        {
            get
            {
                return this.cardExtendedSerialNumberField;
            }
            set
            {
                this.cardExtendedSerialNumberField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CardApprovalNumber", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriverDataICCCardApprovalNumber[] CardApprovalNumber
        {
            get
            {
                return this.cardApprovalNumberField;
            }
            set
            {
                this.cardApprovalNumberField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CardPersonaliserId", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriverDataICCCardPersonaliserId[] CardPersonaliserId
        {
            get
            {
                return this.cardPersonaliserIdField;
            }
            set
            {
                this.cardPersonaliserIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("EmbedderIcAssemblerId", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriverDataICCEmbedderIcAssemblerId[] EmbedderIcAssemblerId
        {
            get
            {
                return this.embedderIcAssemblerIdField;
            }
            set
            {
                this.embedderIcAssemblerIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("IcIdentifier", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriverDataICCIcIdentifier[] IcIdentifier
        {
            get
            {
                return this.icIdentifierField;
            }
            set
            {
                this.icIdentifierField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class DriverDataIC
    {
        
        private DriverDataICIcSerialNumber[] icSerialNumberField;
        
        private DriverDataICIcManufacturingReferences[] icManufacturingReferencesField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("IcSerialNumber", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriverDataICIcSerialNumber[] IcSerialNumber
        {
            get
            {
                return this.icSerialNumberField;
            }
            set
            {
                this.icSerialNumberField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("IcManufacturingReferences", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriverDataICIcManufacturingReferences[] IcManufacturingReferences
        {
            get
            {
                return this.icManufacturingReferencesField;
            }
            set
            {
                this.icManufacturingReferencesField = value;
            }
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class DriverDataApplicationIdentification
    {
        
        private string noOfEventsPerTypeField;
        
        private string noOfFaultsPerTypeField;
        
        private string activityStructureLengthField;
        
        private string noOfCardVehicleRecordsField;
        
        private string noOfCardPlaceRecordsField;
        
        private DriverDataApplicationIdentificationType[] typeField;
        
        private DriverDataApplicationIdentificationVersion[] versionField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string NoOfEventsPerType
        {
            get
            {
                return this.noOfEventsPerTypeField;
            }
            set
            {
                this.noOfEventsPerTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string NoOfFaultsPerType
        {
            get
            {
                return this.noOfFaultsPerTypeField;
            }
            set
            {
                this.noOfFaultsPerTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ActivityStructureLength
        {
            get
            {
                return this.activityStructureLengthField;
            }
            set
            {
                this.activityStructureLengthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string NoOfCardVehicleRecords
        {
            get
            {
                return this.noOfCardVehicleRecordsField;
            }
            set
            {
                this.noOfCardVehicleRecordsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string NoOfCardPlaceRecords
        {
            get
            {
                return this.noOfCardPlaceRecordsField;
            }
            set
            {
                this.noOfCardPlaceRecordsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Type", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriverDataApplicationIdentificationType[] Type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Version", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DriverDataApplicationIdentificationVersion[] Version
        {
            get
            {
                return this.versionField;
            }
            set
            {
                this.versionField = value;
            }
        }
    }
}
