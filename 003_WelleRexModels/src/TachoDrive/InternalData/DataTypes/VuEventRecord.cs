/*
 * Parses one 83-byte event record and exposes part of it through read-only properties marked as
 * unqualified XML elements. The constructor reads the fields in byte order and logs the type,
 * purpose, time headings and similar events count at the extended info level. Begin and end times
 * are reachable only through getter methods, while type, purpose, the four card numbers and the
 * count are properties; the type is given as its two-digit hex string and the purpose as the raw
 * byte. No property has a setter, so the values are fixed once the constructor has run.
 */
using System.Xml.Serialization;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    /// <summary>
    /// One event stored in the vehicle unit, 83 bytes: type 0, purpose 1, begin time 2-5, end
    /// time 6-9, card numbers (driver and co-driver slot at begin, then at end) 10-27, 28-45,
    /// 46-63, 64-81, similar events count 82.
    /// </summary>
    public class VuEventRecord : DataClass
    {
        public const int size = 83;

        /// <summary>
        /// The underscored fields hold the parsed objects, and the public properties below unwrap
        /// or return them.
        /// </summary>
        private EventFaultType _eventType;
        private EventFaultRecordPurpose _eventRecordPurpose;
        private TimeReal _eventBeginTime;
        private TimeReal _eventEndTime;
        private FullCardNumber _cardNumberDriverSlotBegin;
        private FullCardNumber _cardNumberCodriverSlotBegin;
        private FullCardNumber _cardNumberDriverSlotEnd;
        private FullCardNumber _cardNumberCodriverSlotEnd;
        private SimilarEventsNumber _similarEventsNumber;

        private DebugLogger _debugLogger;

        public VuEventRecord(byte[] value)
        {
            _debugLogger = new DebugLogger();
            _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] ------------------------------------------------------------");

            _eventType = new EventFaultType(value[0]);
            // toString is called by name because it is a plain method, not an override of
            // object.ToString.
            _debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Type of event: %02x - %s\n", _eventType.getEventFaultType(), _eventType.toString());

            _eventRecordPurpose = new EventFaultRecordPurpose(value[1]);
            _debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Record purpose: %s\n", _eventRecordPurpose.toString());

            // The heading is printed before the TimeReal is built, so any lines that constructor
            // writes follow it.
            _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Event begin time:");
            _eventBeginTime = new TimeReal(ArrayCopy(value, 2, 4));

            _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Event end time:");
            _eventEndTime = new TimeReal(ArrayCopy(value, 6, 4));

            // Four 18-byte slices back to back at 10 + 18n: 10, 28, 46 and 64, the last ending at
            // 81.
            _cardNumberDriverSlotBegin = new FullCardNumber(ArrayCopy(value, 10, 18));
            _cardNumberCodriverSlotBegin = new FullCardNumber(ArrayCopy(value, 28, 18));
            _cardNumberDriverSlotEnd = new FullCardNumber(ArrayCopy(value, 46, 18));
            _cardNumberCodriverSlotEnd = new FullCardNumber(ArrayCopy(value, 64, 18));

            // Byte 82 is the last of the 83.
            _similarEventsNumber = new SimilarEventsNumber(value[82]);
            _debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Number of similar events on that day: %d\n", _similarEventsNumber.getSimilarEventsNumber());
        }

        public TimeReal getEventBeginTime()
        {
            return _eventBeginTime;
        }

        public TimeReal getEventEndTime()
        {
            return _eventEndTime;
        }

        /// <summary>
        /// Two hex digits, as VuFaultRecord stores its fault type.
        /// </summary>
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string eventType
        {
            // Worked out on each read from the stored byte; 0x07 gives "07".
            get { return _eventType.getEventFaultTypeHex(); }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public byte eventRecordPurpose
        {
            // The raw byte, so purpose 0x05 reads as 5, not as its description.
            get { return _eventRecordPurpose.getEventFaultRecordPurpose(); }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FullCardNumber cardNumberDriverSlotBegin
        {
            get { return _cardNumberDriverSlotBegin; }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FullCardNumber cardNumberCodriverSlotBegin
        {
            get { return _cardNumberCodriverSlotBegin; }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FullCardNumber cardNumberDriverSlotEnd
        {
            get { return _cardNumberDriverSlotEnd; }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FullCardNumber cardNumberCodriverSlotEnd
        {
            get { return _cardNumberCodriverSlotEnd; }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public short similarEventsNumber
        {
            get { return _similarEventsNumber.getSimilarEventsNumber(); }
        }
    }
}
