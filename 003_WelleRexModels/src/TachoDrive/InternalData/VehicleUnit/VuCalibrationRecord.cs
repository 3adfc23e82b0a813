using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace WelleRex.Models.TachoDrive.InternalData.VehicleUnit
{

    [GeneratedCode("xsd", "2.0.50727.3038")]
    [Serializable()]
    [DesignerCategory("code")]
    [XmlType(Namespace = "VehicleUnit")]
    public class VuCalibrationRecord
    {

        private byte[] calibrationPurposeField;

        private Name workshopNameField;

        private Address workshopAddressField;

        private FullCardNumber workshopCardNumberField;

        private string workshopCardExpiryDateField;

        private string vehicleIdentificationNumberField;

        private VehicleRegistrationIdentification vehicleRegistrationIdentificationField;

        private uint wVehicleCharacteristicConstantField;

        private uint kConstantOfRecordingEquipmentField;

        private uint lTyreCircumferenceField;

        private string tyreSizeField;

        private SpeedAuthorised authorisedSpeedField;

        private uint oldOdometerValueField;

        private uint newOdometerValueField;

        private string oldTimeValueField;

        private string newTimeValueField;

        private string nextCalibrationDateField;

        [XmlElement(DataType = "hexBinary", Form = XmlSchemaForm.Unqualified)]
        public byte[] calibrationPurpose
        {
            get
            {
                return this.calibrationPurposeField;
            }
            set
            {
                this.calibrationPurposeField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public Name workshopName
        {
            get
            {
                return this.workshopNameField;
            }
            set
            {
                this.workshopNameField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public Address workshopAddress
        {
            get
            {
                return this.workshopAddressField;
            }
            set
            {
                this.workshopAddressField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public FullCardNumber workshopCardNumber
        {
            get
            {
                return this.workshopCardNumberField;
            }
            set
            {
                this.workshopCardNumberField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string workshopCardExpiryDate
        {
            get
            {
                return this.workshopCardExpiryDateField;
            }
            set
            {
                this.workshopCardExpiryDateField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string vehicleIdentificationNumber
        {
            get
            {
                return this.vehicleIdentificationNumberField;
            }
            set
            {
                this.vehicleIdentificationNumberField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public VehicleRegistrationIdentification vehicleRegistrationIdentification
        {
            get
            {
                return this.vehicleRegistrationIdentificationField;
            }
            set
            {
                this.vehicleRegistrationIdentificationField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public uint wVehicleCharacteristicConstant
        {
            get
            {
                return this.wVehicleCharacteristicConstantField;
            }
            set
            {
                this.wVehicleCharacteristicConstantField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public uint kConstantOfRecordingEquipment
        {
            get
            {
                return this.kConstantOfRecordingEquipmentField;
            }
            set
            {
                this.kConstantOfRecordingEquipmentField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public uint lTyreCircumference
        {
            get
            {
                return this.lTyreCircumferenceField;
            }
            set
            {
                this.lTyreCircumferenceField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string tyreSize
        {
            get
            {
                return this.tyreSizeField;
            }
            set
            {
                this.tyreSizeField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public SpeedAuthorised authorisedSpeed
        {
            get
            {
                return this.authorisedSpeedField;
            }
            set
            {
                this.authorisedSpeedField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public uint oldOdometerValue
        {
            get
            {
                return this.oldOdometerValueField;
            }
            set
            {
                this.oldOdometerValueField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public uint newOdometerValue
        {
            get
            {
                return this.newOdometerValueField;
            }
            set
            {
                this.newOdometerValueField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string oldTimeValue
        {
            get
            {
                return this.oldTimeValueField;
            }
            set
            {
                this.oldTimeValueField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string newTimeValue
        {
            get
            {
                return this.newTimeValueField;
            }
            set
            {
                this.newTimeValueField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string nextCalibrationDate
        {
            get
            {
                return this.nextCalibrationDateField;
            }
            set
            {
                this.nextCalibrationDateField = value;
            }
        }
    }
}
