/*
 * Parses one 31-byte overspeeding event record into typed sub-objects (event type, purpose,
 * begin/end times, max and average speed, driver card, similar-event count) and logs each field as
 * it goes. Typed get/set methods expose the sub-objects, and XML properties flatten most of them
 * to strings or numbers. VuOverSpeedingEventData slices its input into chunks of this size and
 * reads these properties when inserting rows.
 */
using System.Xml.Serialization;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    public class VuOverSpeedingEventRecord : DataClass
    {
        /// <summary>
        /// 1 type + 1 purpose + 4 begin time + 4 end time + 1 max speed + 1 average speed + 18 card
        /// number + 1 similar-events count = 31 bytes.
        /// </summary>
        public const int size = 31;

        private EventFaultType _eventType;
        private EventFaultRecordPurpose _eventRecordPurpose;
        private TimeReal _eventBeginTime;
        private TimeReal _eventEndTime;
        private SpeedMax _maxSpeedValue;
        private SpeedAverage _averageSpeedValue;
        private FullCardNumber _cardNumberDriverSlotBegin;
        private SimilarEventsNumber _similarEventsNumber;

        private DebugLogger _debugLogger;

        /// <summary>
        /// Fills every field so that the XML setters, which forward to these objects, have a target
        /// after deserialization.
        /// </summary>
        public VuOverSpeedingEventRecord()
        {
            _eventType = new EventFaultType();
            _eventRecordPurpose = new EventFaultRecordPurpose();
            _eventBeginTime = new TimeReal();
            _eventEndTime = new TimeReal();
            _maxSpeedValue = new SpeedMax();
            _averageSpeedValue = new SpeedAverage();
            _cardNumberDriverSlotBegin = new FullCardNumber();
            _similarEventsNumber = new SimilarEventsNumber();
        }

        /// <summary>
        /// Reads fixed offsets 0 to 30, so value must hold at least 31 bytes; the logging calls do
        /// not change what is parsed.
        /// </summary>
        public VuOverSpeedingEventRecord(byte[] value)
        {
            _debugLogger = new DebugLogger();
            _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] ------------------------------------------------------------");

            _eventType = new EventFaultType(value[0]);
            _debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Type of event: %02x - %s\n", _eventType.getEventFaultType(), _eventType.toString());

            _eventRecordPurpose = new EventFaultRecordPurpose(value[1]);
            _debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Record purpose: %s\n", _eventRecordPurpose.toString());

            _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Event begin time:");
            // Bytes 2-5 hold the begin time, and bytes 6-9 hold the end time on the next call.
            _eventBeginTime = new TimeReal(ArrayCopy(value, 2, 4));

            _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Event end time:");
            _eventEndTime = new TimeReal(ArrayCopy(value, 6, 4));

            _maxSpeedValue = new SpeedMax(value[10]);
            _debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Maximum speed: %d\n", _maxSpeedValue.getSpeed());

            _averageSpeedValue = new SpeedAverage(value[11]);
            _debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Average speed: %d\n", _averageSpeedValue.getSpeed());

            // Bytes 12-29 hold the full card number of the card in the driver slot when the event
            // began.
            _cardNumberDriverSlotBegin = new FullCardNumber(ArrayCopy(value, 12, 18));
            _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Card in driver slot at beginning of event:");
            _debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, "  [INFO_EXT] Type of card: %02x - %s\n", _cardNumberDriverSlotBegin.getCardType().getEquipmentType(), _cardNumberDriverSlotBegin.getCardType().toString());
            _debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, "  [INFO_EXT] Card issuing member state: %s\n", _cardNumberDriverSlotBegin.getCardIssuingMemberState().toString());

            // Byte 30, the last byte of the record, holds the number of similar events.
            _similarEventsNumber = new SimilarEventsNumber(value[30]);
            _debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Number of similar events on that day: %d\n", _similarEventsNumber.getSimilarEventsNumber());
        }

        public EventFaultType getEventType()
        {
            return _eventType;
        }

        public void setEventType(EventFaultType eventType)
        {
            _eventType = eventType;
        }

        public EventFaultRecordPurpose getEventRecordPurpose()
        {
            return _eventRecordPurpose;
        }

        public void setEventRecordPurpose(EventFaultRecordPurpose eventRecordPurpose)
        {
            _eventRecordPurpose = eventRecordPurpose;
        }

        public TimeReal getEventBeginTime()
        {
            return _eventBeginTime;
        }

        public void setEventBeginTime(TimeReal eventBeginTime)
        {
            _eventBeginTime = eventBeginTime;
        }

        public TimeReal getEventEndTime()
        {
            return _eventEndTime;
        }

        public void setEventEndTime(TimeReal eventEndTime)
        {
            _eventEndTime = eventEndTime;
        }

        public SpeedMax getSpeedMax()
        {
            return _maxSpeedValue;
        }

        public void setSpeedMax(SpeedMax maxSpeedValue)
        {
            _maxSpeedValue = maxSpeedValue;
        }

        public SpeedAverage getSpeedAverage()
        {
            return _averageSpeedValue;
        }

        public void setSpeedAverage(SpeedAverage averageSpeedValue)
        {
            _averageSpeedValue = averageSpeedValue;
        }

        public FullCardNumber getCardNumberDriverSlotBegin()
        {
            return _cardNumberDriverSlotBegin;
        }

        public void setCardNumberDriverSlotBegin(FullCardNumber cardNumberDriverSlotBegin)
        {
            _cardNumberDriverSlotBegin = cardNumberDriverSlotBegin;
        }

        public SimilarEventsNumber getSimilarEventsNumber()
        {
            return _similarEventsNumber;
        }

        public void setSimilarEventsNumber(SimilarEventsNumber similarEventsNumber)
        {
            _similarEventsNumber = similarEventsNumber;
        }

        /// <summary>
        /// Read-only in practice: the empty setter discards incoming XML, so a deserialized record
        /// keeps the default EventFaultType.
        /// </summary>
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string eventType
        {
            get { return _eventType.getEventFaultTypeHex(); }
            set { }
        }

        /// <summary>
        /// Passes the raw purpose byte through; VuOverSpeedingEventData formats it as hex for the
        /// database.
        /// </summary>
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public byte eventRecordPurpose
        {
            get { return _eventRecordPurpose.getEventFaultRecordPurpose(); }
            set { _eventRecordPurpose.setEventFaultRecordPurpose(value); }
        }

        /// <summary>
        /// Like eventType, the begin and end time strings are written to XML but ignored on read.
        /// </summary>
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string eventBeginTime
        {
            get { return _eventBeginTime.timeReal; }
            set { }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string eventEndTime
        {
            get { return _eventEndTime.timeReal; }
            set { }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public short maxSpeedValue
        {
            get { return _maxSpeedValue.getSpeed(); }
            set { _maxSpeedValue.setSpeed(value); }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public short averageSpeedValue
        {
            get { return _averageSpeedValue.getSpeed(); }
            set { _averageSpeedValue.setSpeed(value); }
        }

        /// <summary>
        /// Serialized as a nested element. The setter replaces the object that
        /// getCardNumberDriverSlotBegin returns.
        /// </summary>
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FullCardNumber cardNumberDriverSlotBegin
        {
            get { return _cardNumberDriverSlotBegin; }
            set { _cardNumberDriverSlotBegin = value; }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public short similarEventsNumber
        {
            get { return _similarEventsNumber.getSimilarEventsNumber(); }
            set { _similarEventsNumber.setSimilarEventsNumber(value); }
        }
    }
}
