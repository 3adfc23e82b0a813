namespace TachiFox_Library.Models.TachoDrive.RemoteCard
{
/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class TachodataTransferDataOverview 
{

    private string memberStateCertificateField;

    private string vuCertificateField;

    private string vehicleIdentificationNumberField;

    private string cardSlotStatusField;

    private string companyLocksField;

    private string companyControlsField;

    private string signatureField;

    private VehicleRegistrationIdentification[] vehicleRegistrationIdentificationField;

    private TachodataTransferDataOverviewCurrentDateTime[] currentDateTimeField;

    private TachodataTransferDataOverviewVuDownloadPeriod[] vuDownloadPeriodField;

    private TachodataTransferDataOverviewVuDownloadActivityData[] vuDownloadActivityDataField;

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string MemberStateCertificate
    {
        get {
            return this.memberStateCertificateField;
        }
        set {
            this.memberStateCertificateField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string VuCertificate
    {
        get {
            return this.vuCertificateField;
        }
        set {
            this.vuCertificateField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string VehicleIdentificationNumber
    {
        get {
            return this.vehicleIdentificationNumberField;
        }
        set {
            this.vehicleIdentificationNumberField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string CardSlotStatus
    {
        get {
            return this.cardSlotStatusField;
        }
        set {
            this.cardSlotStatusField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string CompanyLocks
    {
        get {
            return this.companyLocksField;
        }
        set {
            this.companyLocksField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string CompanyControls
    {
        get {
            return this.companyControlsField;
        }
        set {
            this.companyControlsField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Signature
    {
        get {
            return this.signatureField;
        }
        set {
            this.signatureField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("VehicleRegistrationIdentification")]
    public VehicleRegistrationIdentification[] VehicleRegistrationIdentification
    {
        get {
            return this.vehicleRegistrationIdentificationField;
        }
        set {
            this.vehicleRegistrationIdentificationField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("CurrentDateTime", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TachodataTransferDataOverviewCurrentDateTime[] CurrentDateTime
    {
        get {
            return this.currentDateTimeField;
        }
        set {
            this.currentDateTimeField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("VuDownloadPeriod", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TachodataTransferDataOverviewVuDownloadPeriod[] VuDownloadPeriod
    {
        get {
            return this.vuDownloadPeriodField;
        }
        set {
            this.vuDownloadPeriodField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("VuDownloadActivityData", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TachodataTransferDataOverviewVuDownloadActivityData[] VuDownloadActivityData
    {
        get {
            return this.vuDownloadActivityDataField;
        }
        set {
            this.vuDownloadActivityDataField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThrough()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class TachodataTransferDataOverviewVuDownloadPeriod 
{

    private TachodataTransferDataOverviewVuDownloadPeriodMinDownloadableTime[] minDownloadableTimeField;

    private TachodataTransferDataOverviewVuDownloadPeriodMaxDownloadableTime[] maxDownloadableTimeField;

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("MinDownloadableTime", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TachodataTransferDataOverviewVuDownloadPeriodMinDownloadableTime[] MinDownloadableTime
    {
        get {
            return this.minDownloadableTimeField;
        }
        set {
            this.minDownloadableTimeField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("MaxDownloadableTime", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TachodataTransferDataOverviewVuDownloadPeriodMaxDownloadableTime[] MaxDownloadableTime
    {
        get {
            return this.maxDownloadableTimeField;
        }
        set {
            this.maxDownloadableTimeField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThrough()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class TachodataTransferDataOverviewVuDownloadActivityData 
{

    private string companyOrWorkshopNameField;

    private TachodataTransferDataOverviewVuDownloadActivityDataDownloadingTime[] downloadingTimeField;

    private FullCardNumber[] fullCardNumberField;

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string CompanyOrWorkshopName
    {
        get {
            return this.companyOrWorkshopNameField;
        }
        set {
            this.companyOrWorkshopNameField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("DownloadingTime", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TachodataTransferDataOverviewVuDownloadActivityDataDownloadingTime[] DownloadingTime
    {
        get {
            return this.downloadingTimeField;
        }
        set {
            this.downloadingTimeField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("FullCardNumber", IsNullable=true)]
    public FullCardNumber[] FullCardNumber
    {
        get {
            return this.fullCardNumberField;
        }
        set {
            this.fullCardNumberField = value;
        }
    }
}


/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThrough()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class TachodataTransferDataTechnicalData 
{

    private string signatureField;

    private TachodataTransferDataTechnicalDataVuIdentification[] vuIdentificationField;

    private TachodataTransferDataTechnicalDataSensorPaired[] sensorPairedField;

    private TachodataTransferDataTechnicalDataCalibrationRecordsCalibrationRecord[] calibrationRecordsField;

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Signature
    {
        get {
            return this.signatureField;
        }
        set {
            this.signatureField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("VuIdentification", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TachodataTransferDataTechnicalDataVuIdentification[] VuIdentification
    {
        get {
            return this.vuIdentificationField;
        }
        set {
            this.vuIdentificationField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("SensorPaired", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TachodataTransferDataTechnicalDataSensorPaired[] SensorPaired
    {
        get {
            return this.sensorPairedField;
        }
        set {
            this.sensorPairedField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [System.Xml.Serialization.XmlArrayItemAttribute("CalibrationRecord", typeof(TachodataTransferDataTechnicalDataCalibrationRecordsCalibrationRecord), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
    public TachodataTransferDataTechnicalDataCalibrationRecordsCalibrationRecord[] CalibrationRecords
    {
        get {
            return this.calibrationRecordsField;
        }
        set {
            this.calibrationRecordsField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThrough()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class TachodataTransferDataTechnicalDataVuIdentification 
{

    private string manufacturerNameField;

    private string manufacturerAddressField;

    private string partNumberField;

    private string approvalNumberField;

    private TachodataTransferDataTechnicalDataVuIdentificationSerialNumber[] serialNumberField;

    private TachodataTransferDataTechnicalDataVuIdentificationVuSoftwareIdentification[] vuSoftwareIdentificationField;

    private TachodataTransferDataTechnicalDataVuIdentificationManufacturingDate[] manufacturingDateField;

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string ManufacturerName
    {
        get {
            return this.manufacturerNameField;
        }
        set {
            this.manufacturerNameField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string ManufacturerAddress
    {
        get {
            return this.manufacturerAddressField;
        }
        set {
            this.manufacturerAddressField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string PartNumber
    {
        get {
            return this.partNumberField;
        }
        set {
            this.partNumberField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string ApprovalNumber
    {
        get {
            return this.approvalNumberField;
        }
        set {
            this.approvalNumberField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("SerialNumber", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
    public TachodataTransferDataTechnicalDataVuIdentificationSerialNumber[] SerialNumber
    {
        get {
            return this.serialNumberField;
        }
        set {
            this.serialNumberField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("VuSoftwareIdentification", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TachodataTransferDataTechnicalDataVuIdentificationVuSoftwareIdentification[] VuSoftwareIdentification
    {
        get {
            return this.vuSoftwareIdentificationField;
        }
        set {
            this.vuSoftwareIdentificationField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("ManufacturingDate", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TachodataTransferDataTechnicalDataVuIdentificationManufacturingDate[] ManufacturingDate
    {
        get {
            return this.manufacturingDateField;
        }
        set {
            this.manufacturingDateField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThrough()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class TachodataTransferDataTechnicalDataSensorPaired 
{

    private string sensorSerialNumberField;

    private string sensorApprovalNumberField;

    private TachodataTransferDataTechnicalDataSensorPairedSensorPairingDataFirst[] sensorPairingDataFirstField;

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string SensorSerialNumber
    {
        get {
            return this.sensorSerialNumberField;
        }
        set {
            this.sensorSerialNumberField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string SensorApprovalNumber
    {
        get {
            return this.sensorApprovalNumberField;
        }
        set {
            this.sensorApprovalNumberField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("SensorPairingDataFirst", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TachodataTransferDataTechnicalDataSensorPairedSensorPairingDataFirst[] SensorPairingDataFirst
    {
        get {
            return this.sensorPairingDataFirstField;
        }
        set {
            this.sensorPairingDataFirstField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThrough()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class TachodataTransferDataTechnicalDataCalibrationRecordsCalibrationRecord 
{

    private string calibrationPurposeField;

    private string workshopNameField;

    private string workshopAddressField;

    private string vehicleIdentificationNumberField;

    private TachodataTransferDataTechnicalDataCalibrationRecordsCalibrationRecordWorkshopCardNumber[] workshopCardNumberField;

    private TachodataTransferDataTechnicalDataCalibrationRecordsCalibrationRecordWorkshopCardExpiryDate[] workshopCardExpiryDateField;

    private VehicleRegistrationIdentification[] vehicleRegistrationIdentificationField;

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string CalibrationPurpose
    {
        get {
            return this.calibrationPurposeField;
        }
        set {
            this.calibrationPurposeField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string WorkshopName
    {
        get {
            return this.workshopNameField;
        }
        set {
            this.workshopNameField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string WorkshopAddress
    {
        get {
            return this.workshopAddressField;
        }
        set {
            this.workshopAddressField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string VehicleIdentificationNumber
    {
        get {
            return this.vehicleIdentificationNumberField;
        }
        set {
            this.vehicleIdentificationNumberField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("WorkshopCardNumber", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
    public TachodataTransferDataTechnicalDataCalibrationRecordsCalibrationRecordWorkshopCardNumber[] WorkshopCardNumber
    {
        get {
            return this.workshopCardNumberField;
        }
        set {
            this.workshopCardNumberField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("WorkshopCardExpiryDate", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public TachodataTransferDataTechnicalDataCalibrationRecordsCalibrationRecordWorkshopCardExpiryDate[] WorkshopCardExpiryDate
    {
        get {
            return this.workshopCardExpiryDateField;
        }
        set {
            this.workshopCardExpiryDateField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("VehicleRegistrationIdentification")]
    public VehicleRegistrationIdentification[] VehicleRegistrationIdentification
    {
        get {
            return this.vehicleRegistrationIdentificationField;
        }
        set {
            this.vehicleRegistrationIdentificationField = value;
        }
    }
}
}
