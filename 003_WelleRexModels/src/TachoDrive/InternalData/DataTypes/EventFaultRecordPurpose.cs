/*
 * Keeps one record purpose byte as given and maps it to a sentence saying why the record was kept.
 * The setter replaces the byte, and the text is worked out from the current value on each call, so
 * a later set changes the label. VuEventRecord builds one from byte 1 of its record, logging the
 * text and exposing the raw byte.
 */
namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    /// <summary>
    /// Why an event or fault was recorded, one byte (0x00 to 0x07 defined, 0x80 to 0xFF
    /// manufacturer specific).
    /// </summary>
    public class EventFaultRecordPurpose : DataClass
    {
        public const int size = 1;
        /// <summary>
        /// A C# byte is already unsigned, so it keeps 0x80 to 0xFF as 128 to 255 without any
        /// conversion.
        /// </summary>
        private byte eventFaultRecordPurpose;

        public EventFaultRecordPurpose()
        {
            eventFaultRecordPurpose = 0;
        }

        public EventFaultRecordPurpose(byte b)
        {
            eventFaultRecordPurpose = b;
        }

        public byte getEventFaultRecordPurpose()
        {
            return eventFaultRecordPurpose;
        }

        public void setEventFaultRecordPurpose(byte eventFaultRecordPurpose)
        {
            this.eventFaultRecordPurpose = eventFaultRecordPurpose;
        }

        public string toString()
        {
            switch (eventFaultRecordPurpose)
            {
                case 0x00:
                    return "one of the 10 most recent (or last) events or faults";
                case 0x01:
                    return "the longest event for one of the last 10 days of occurrence";
                case 0x02:
                    return "one of the 5 longest events over the last 365 days";
                case 0x03:
                    return "the last event for one of the last 10 days of occurrence";
                case 0x04:
                    return "the most serious event for one of the last 10 days of occurrence";
                case 0x05:
                    return "one of the 5 most serious events over the last 365 days";
                case 0x06:
                    return "the first event or fault having occurred after the last calibration";
                case 0x07:
                    return "an active/on-going event or fault";
                default:
                    // For example 0x08 gives "RFU" and 0x9A gives "manufacturer specific".
                    return eventFaultRecordPurpose >= 0x80 ? "manufacturer specific" : "RFU";
            }
        }
    }
}
