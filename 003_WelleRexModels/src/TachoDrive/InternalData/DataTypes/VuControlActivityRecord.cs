/*
 * Decodes one 31-byte control activity record: control type at byte 0, control time at 1-4,
 * control card number at 5-22, download period begin at 23-26 and end at 27-30. Each value is kept
 * twice: as typed objects behind the get/set methods, and as XML-serialized properties in which
 * the times are strings made from timeReal.ToString(). The byte constructor fills both sides from
 * the same bytes. After that the two sides are independent, so a setter on one does not change the
 * other.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    /**
     * This class represents a control activity record.
     * The data structure is described in the DTCO1381 Handbuch on page 100 and following.
     * Each control activity record contains the extracted settings.
     * The availability of all data values depends on the actual control type of a control. 
     **/
    public class VuControlActivityRecord : DataClass
    {

        /// <summary>
        /// 1 + 4 + 18 + 4 + 4 = 31 bytes; VuControlActivityData steps through its buffer in strides
        /// of this size.
        /// </summary>
        public const int size = 31; // class size
        // members
        private ControlType _controlType;
        private TimeReal _controlTime;
        private FullCardNumber _controlCardNumber;
        private TimeReal _downloadPeriodBeginTime;
        private TimeReal _downloadPeriodEndTime;
        /// <summary>
        /// Backing fields for the XML properties. The underscore-prefixed fields above hold the
        /// typed values returned by the get methods.
        /// </summary>
        private ControlType _controlTypeField;

        /// <summary>
        /// Holds the control time as text, not as a TimeReal.
        /// </summary>
        private string _controlTimeField;

        private FullCardNumber _controlCardNumberField;

        private string _downloadPeriodBeginTimeField;

        private string _downloadPeriodEndTimeField;

        /**
         * This member is needed to create debug output
         * 
         * @field
         **/
        private DebugLogger debugLogger;

        // Konstruktor
        public VuControlActivityRecord()
        {
            // Typed fields get empty objects and the string properties get empty strings, so
            // nothing is null. debugLogger stays unset and no output is written.
            _controlType = new ControlType();
            _controlTime = new TimeReal();
            _controlCardNumber = new FullCardNumber();
            _downloadPeriodBeginTime = new TimeReal();
            _downloadPeriodEndTime = new TimeReal();
            controlType = new ControlType();
            controlTime = string.Empty;
            controlCardNumber = new FullCardNumber();
            downloadPeriodBeginTime = string.Empty;
            downloadPeriodEndTime = string.Empty;
        }

        /**
         * Always initialize a VuControlActivityRecord with the constructor that uses the value field.
         * If this is done the VuControlActivityRecordData does not have to care about an initialization.
         * Each time the VuControlActivityRecord is initialized with a value, the design of the VuControlActivityRecord
         * is performed.
         * 
         * @param value
         **/
        // it is assumed that the function is called with a correctly
        // isolated control activity data field
        public VuControlActivityRecord(byte[] value)
        {
            // initialize debug logger for debugging purposes
            debugLogger = new DebugLogger();

            // debug output
            debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] "
                    + "------------------------------------------------------------");

            // 1. controlType
            _controlType = new ControlType(value[0]);
            // A second ControlType is built from the same byte for the XML side, so the two are
            // separate instances.
            controlType = new ControlType(value[0]);
            debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] "
                    + "Control type:");
            // The four flags logged here are the same ones VuControlActivityData stores as 0/1
            // columns.
            debugLogger
            .Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED,
                    "  [INFO_EXT] " + "Card downloaded: " +
                            "%s\n", _controlType.isCardDownloading().ToString());

            debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED,
                    "  [INFO_EXT] " + "VU downloaded: " +
                            "%s\n", _controlType.isVuDownloading().ToString());

            debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED,
                    "  [INFO_EXT] " + "Printing done during control: " +
                            "%s\n", _controlType.isPrinting().ToString());

            debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED,
                    "  [INFO_EXT] " + "Display used during control: " +
                            "%s\n", _controlType.isDisplay().ToString());

            // 2. ControlTime
            debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] "
                    + "Control time:");
            // Bytes 1-4 hold the control time. Its string form is taken from the decoded timeReal
            // value.
            _controlTime = new TimeReal(ArrayCopy(value, 1, 4));
            controlTime = _controlTime.timeReal.ToString();

            // 3. ControlCardNumber
            _controlCardNumber = new FullCardNumber(ArrayCopy(value, 5, 18));
            // Parsed again into a separate object for the XML property. VuControlActivityData
            // reads the card fields from this one.
            controlCardNumber = new FullCardNumber(ArrayCopy(value, 5, 18));
            debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED,
                    " [INFO_EXT] " + "Control card number: " +
                            "%s\n",
                            _controlCardNumber.getCardNumber().getOwnerIdentification());

            // 4. DownloadPeriod
            debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] "
                    + "Download period begin time:");
            // The download period begin occupies bytes 23-26.
            _downloadPeriodBeginTime = new TimeReal(ArrayCopy(value, 23, 4));
            downloadPeriodBeginTime = _downloadPeriodBeginTime.timeReal.ToString();

            debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] "
                    + "Download period end time:");
            // End time bytes 27-30 finish the record at index 30, the last byte of a 31-byte
            // input.
            _downloadPeriodEndTime = new TimeReal(ArrayCopy(value, 27, 4));
            downloadPeriodEndTime = _downloadPeriodEndTime.timeReal.ToString();
        }
        
        //Getters & Setters
        public ControlType getControlType()
        {
            // The get methods return the typed objects. VuControlActivityData takes the control
            // type, the control time and both download times from these.
            return _controlType;
        }

        public void setControlType(ControlType controlType)
        {
            _controlType = controlType;
        }

        public TimeReal getControlTime()
        {
            return _controlTime;
        }

        public void setControlTime(TimeReal controlTime)
        {
            _controlTime = controlTime;
        }

        public FullCardNumber getControlCardNumber()
        {
            return _controlCardNumber;
        }

        public void setControlCardNumber(FullCardNumber controlCardNumber)
        {
            _controlCardNumber = controlCardNumber;
        }

        public TimeReal getDownloadPeriodBeginTime()
        {
            return _downloadPeriodBeginTime;
        }

        public void setDownloadPeriodBeginTime(TimeReal downloadPeriodBeginTime)
        {
            _downloadPeriodBeginTime = downloadPeriodBeginTime;
        }

        public TimeReal getDownloadPeriodEndTime()
        {
            return _downloadPeriodEndTime;
        }

        public void setDownloadPeriodEndTime(TimeReal downloadPeriodEndTime)
        {
            _downloadPeriodEndTime = downloadPeriodEndTime;
        }
        #region Properties

        /// <summary>
        /// The XML properties below are plain field wrappers with no conversion. Setting them does
        /// not touch the typed fields.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public ControlType controlType
        {
            get
            {
                return this._controlTypeField;
            }
            set
            {
                this._controlTypeField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string controlTime
        {
            get
            {
                return this._controlTimeField;
            }
            set
            {
                this._controlTimeField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public FullCardNumber controlCardNumber
        {
            get
            {
                return this._controlCardNumberField;
            }
            set
            {
                this._controlCardNumberField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string downloadPeriodBeginTime
        {
            get
            {
                return this._downloadPeriodBeginTimeField;
            }
            set
            {
                this._downloadPeriodBeginTimeField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string downloadPeriodEndTime
        {
            get
            {
                return this._downloadPeriodEndTimeField;
            }
            set
            {
                this._downloadPeriodEndTimeField = value;
            }
        }
        #endregion
    }
}
