/*
 * Parses a 9-byte overspeed control block into two TimeReal values and an OverspeedNumber, and
 * exposes them both through get/set methods and through XML-serialized properties. The two time
 * values reach XML as strings copied once in the byte constructor. The overspeed count is read
 * live from its object.
 */
using System.Xml.Serialization;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    public class VuOverSpeedingControlData : DataClass
    {
        private TimeReal _lastOverspeedControlTime;
        private TimeReal _firstOverspeedSince;
        private OverspeedNumber _numberOfOverspeedSince;

        private string _lastOverspeedControlTimeField;
        private string _firstOverspeedSinceField;

        private DebugLogger _debugLogger;

        /// <summary>
        /// The parameterless constructor lets XmlSerializer build the object; it fills every field
        /// with an empty object or string so that the numberOfOverspeedSince setter has a target.
        /// </summary>
        public VuOverSpeedingControlData()
        {
            _lastOverspeedControlTime = new TimeReal();
            _firstOverspeedSince = new TimeReal();
            _numberOfOverspeedSince = new OverspeedNumber();
            _lastOverspeedControlTimeField = string.Empty;
            _firstOverspeedSinceField = string.Empty;
        }

        /// <summary>
        /// Byte layout: bytes 0-3 hold the last control time, bytes 4-7 the first overspeed since
        /// then, and byte 8 the count, so value must hold at least 9 bytes.
        /// </summary>
        public VuOverSpeedingControlData(byte[] value)
        {
            _debugLogger = new DebugLogger();
            _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Last overspeed control time:");
            _lastOverspeedControlTime = new TimeReal(ArrayCopy(value, 0, 4));
            // The XML text is captured here only; a later setLastOverspeedControlTime call leaves
            // lastOverspeedControlTime unchanged.
            lastOverspeedControlTime = _lastOverspeedControlTime.timeReal.ToString();

            _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] First overspeed since last control:");
            _firstOverspeedSince = new TimeReal(ArrayCopy(value, 4, 4));
            firstOverspeedSince = _firstOverspeedSince.timeReal.ToString();

            _numberOfOverspeedSince = new OverspeedNumber(value[8]);
            _debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Number of overspeeding events since last control: %d\n", _numberOfOverspeedSince.getOverspeedNumber());
        }

        public TimeReal getLastOverspeedControlTime()
        {
            return _lastOverspeedControlTime;
        }

        public void setLastOverspeedControlTime(TimeReal lastOverspeedControlTime)
        {
            _lastOverspeedControlTime = lastOverspeedControlTime;
        }

        public TimeReal getFirstOverspeedSince()
        {
            return _firstOverspeedSince;
        }

        public void setFirstOverspeedSince(TimeReal firstOverspeedSince)
        {
            _firstOverspeedSince = firstOverspeedSince;
        }

        public OverspeedNumber getNumberOfOverspeedSince()
        {
            return _numberOfOverspeedSince;
        }

        public void setNumberOfOverspeedSince(OverspeedNumber numberOfOverspeedSince)
        {
            _numberOfOverspeedSince = numberOfOverspeedSince;
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string lastOverspeedControlTime
        {
            get { return _lastOverspeedControlTimeField; }
            set { _lastOverspeedControlTimeField = value; }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string firstOverspeedSince
        {
            get { return _firstOverspeedSinceField; }
            set { _firstOverspeedSinceField = value; }
        }

        /// <summary>
        /// Unlike the two time strings, this property reads and writes through the OverspeedNumber
        /// object, so it always matches getNumberOfOverspeedSince.
        /// </summary>
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public short numberOfOverspeedSince
        {
            get { return _numberOfOverspeedSince.getOverspeedNumber(); }
            set { _numberOfOverspeedSince.setOverspeedNumber(value); }
        }
    }
}
