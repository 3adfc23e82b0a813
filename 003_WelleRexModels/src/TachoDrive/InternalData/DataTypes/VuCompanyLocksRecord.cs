using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    /**
     * This class contains all data of a company record which is stored on the VU.
     * The data structure is described in the DTCO1381 Handbuch on page 95 and following.
     **/
    public class VuCompanyLocksRecord : DataClass
    {

        /// <summary>
        /// Layout: lock-in time 0-3, lock-out time 4-7, name 8-43, address 44-79, card number
        /// 80-97, 98 bytes in all.
        /// </summary>
        public const int size = 98; // class size
        // members
        private TimeReal _lockInTime;
        private TimeReal _lockOutTime;
        private Name _companyName;
        private Address _companyAddress;
        private FullCardNumber _companyCardNumber;
        /// <summary>
        /// The string fields and the objects they mirror are filled separately; setters on one side
        /// never update the other.
        /// </summary>
        private string lockInTimeField;

        private string lockOutTimeField;

        private Name companyNameField;

        private Address companyAddressField;

        private FullCardNumber companyCardNumberField;


        /**
         * This member is needed to create debug output
         * 
         * @field
         **/
        private DebugLogger debugLogger;

        // Konstruktor
        public VuCompanyLocksRecord()
        {
            _lockInTime = new TimeReal();
            _lockOutTime = new TimeReal();
            _companyName = new Name();
            _companyAddress = new Address();
            _companyCardNumber = new FullCardNumber();
            // Empty strings and empty objects, so the XML properties are not null after
            // deserialization.
            lockInTime = string.Empty;
            lockOutTime = string.Empty;
            companyName = new Name();
            companyAddress = new Address();
            companyCardNumber = new FullCardNumber();
        }

        /**
         * Always initialize a VuCompanyLocksRecord with the constructor that uses the value field.
         * If this is done the VuCompanyLocksRecordData does not have to care about an initialization.
         * Each time the VuCompanyLocksRecord is initialized with a value, the design of the VuCompanyLocksRecord
         * is performed.
         * 
         * code format is BCD
         * for Company name and Company address the first byte contains the code page to change
         * text coding
         * 
         * @param value
         **/
        public VuCompanyLocksRecord(byte[] value)
        {
            // debug output
            debugLogger = new DebugLogger();
            debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] "
                    + "------------------------------------------------------------");
            // 1. LockInTime
            debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] "
                    + "Lock-in time:");
            _lockInTime = new TimeReal(ArrayCopy(value, 0, 4));
            // The XML string is taken from the timeReal member at parse time and does not follow
            // later calls to setLockInTime.
            lockInTime = _lockInTime.timeReal.ToString();
            // 2. Lock-out time
            debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] "
                    + "Lock-out time:");
            _lockOutTime = new TimeReal(ArrayCopy(value, 4, 4));
            lockOutTime = _lockOutTime.timeReal.ToString();
            // 3. Write bytes of the file into an array and save it in the Name
            // object
            //		      CompanyName
            _companyName = new Name(ArrayCopy(value, 8, 36)); // 36 = CompanyName
            debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED,
                    " [INFO_EXT] " + "Company name: " +
                            "%s\n", _companyName.getNameString());
            // A second Name is parsed from the same bytes so the XML property holds its own
            // instance, separate from the getter's.
            companyName = new Name(ArrayCopy(value, 8, 36));
            // 4. Company address
            _companyAddress = new Address(ArrayCopy(value, 44, 36)); // 36 =
            // CompanyAddress
            debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED,
                    " [INFO_EXT] " + "Company address: " +
                            "%s\n", _companyAddress.getAddressString());
            companyAddress = new Address(ArrayCopy(value, 44, 36));
            // 5. Company card number
            _companyCardNumber = new FullCardNumber(ArrayCopy(value, 80, 18));
            debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED,
                    " [INFO_EXT] " + "Company card number: " +
                            "%s\n", _companyCardNumber.getCardNumber().getOwnerIdentification());
            // Offset 80 + 18 = 98, the end of the record.
            companyCardNumber = new FullCardNumber(ArrayCopy(value, 80, 18));
        }

        //Getters & Setters
        public TimeReal getLockInTime()
        {
            return _lockInTime;
        }

        public void setLockInTime(TimeReal lockInTime)
        {
            _lockInTime = lockInTime;
        }

        public TimeReal getLockOutTime()
        {
            return _lockOutTime;
        }

        public void setLockOutTime(TimeReal lockOutTime)
        {
            _lockOutTime = lockOutTime;
        }

        public Name getCompanyName()
        {
            return _companyName;
        }

        public void setCompanyName(Name companyName)
        {
            _companyName = companyName;
        }

        public Address getCompanyAddress()
        {
            return _companyAddress;
        }

        public void setCompanyAddress(Address companyAddress)
        {
            _companyAddress = companyAddress;
        }

        public FullCardNumber getCompanyCardNumber()
        {
            return _companyCardNumber;
        }

        public void setCompanyCardNumber(FullCardNumber companyCardNumber)
        {
            _companyCardNumber = companyCardNumber;
        }
        #region Properties
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string lockInTime
        {
            get
            {
                return this.lockInTimeField;
            }
            set
            {
                this.lockInTimeField = value;
            }
        }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string lockOutTime
        {
            get
            {
                return this.lockOutTimeField;
            }
            set
            {
                this.lockOutTimeField = value;
            }
        }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public Name companyName
        {
            get
            {
                return this.companyNameField;
            }
            set
            {
                this.companyNameField = value;
            }
        }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public Address companyAddress
        {
            get
            {
                return this.companyAddressField;
            }
            set
            {
                this.companyAddressField = value;
            }
        }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public FullCardNumber companyCardNumber
        {
            get
            {
                return this.companyCardNumberField;
            }
            set
            {
                this.companyCardNumberField = value;
            }
        }
        #endregion

    }
}
