/*
 * Wraps one event or fault type byte and offers it in three forms: the raw byte, a two-digit hex
 * string and an English description. VuEventRecord uses the hex form for its eventType property
 * and logs the raw byte together with the description. The value is set only by a constructor; the
 * parameterless one gives 0x00, the general event without details.
 */
namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    /// <summary>
    /// Type of an event or fault, one byte. The high nibble gives the group: 0x general events,
    /// 1x VU security breach attempts, 2x sensor security breach attempts, 3x recording equipment
    /// faults, 4x card faults; 0x80 to 0xFF are manufacturer specific.
    /// </summary>
    public class EventFaultType : DataClass
    {
        public const int size = 1;
        /// <summary>
        /// Kept as the raw byte with no widening, since a C# byte already covers 0 to 255.
        /// </summary>
        private byte eventFaultType;

        public EventFaultType()
        {
            eventFaultType = 0;
        }

        public EventFaultType(byte b)
        {
            eventFaultType = b;
        }

        public byte getEventFaultType()
        {
            return eventFaultType;
        }

        /// <summary>
        /// Two lower-case hex digits, for example "07" for over speeding.
        /// </summary>
        public string getEventFaultTypeHex()
        {
            // The "x2" format pads to two lower-case digits, so 0x0A becomes "0a" and 0x35 stays
            // "35"; every byte value fits in two digits.
            return eventFaultType.ToString("x2");
        }

        /// <summary>
        /// Like the other label methods here, this is a plain method that object.ToString and
        /// string formatting do not call.
        /// </summary>
        public string toString()
        {
            // Only listed codes get their own text; the gaps inside each group, 0x0A to 0x0F, 0x19
            // to 0x1F, 0x26 to 0x2F, 0x36 to 0x3F and 0x41 to 0x7F, go to the default.
            switch (eventFaultType)
            {
                case 0x00:
                    return "General events: no further details";
                case 0x01:
                    return "Insertion of a non-valid card";
                case 0x02:
                    return "Card conflict";
                case 0x03:
                    return "Time overlap";
                case 0x04:
                    return "Driving without an appropriate card";
                case 0x05:
                    return "Card insertion while driving";
                case 0x06:
                    return "Last card session not correctly closed";
                case 0x07:
                    return "Over speeding";
                case 0x08:
                    return "Power supply interruption";
                case 0x09:
                    return "Motion data error";
                case 0x10:
                    return "Vehicle unit related security breach attempt: no further details";
                case 0x11:
                    return "Motion sensor authentication failure";
                case 0x12:
                    return "Tachograph card authentication failure";
                case 0x13:
                    return "Unauthorised change of motion sensor";
                case 0x14:
                    return "Card data input integrity error";
                case 0x15:
                    return "Stored user data integrity error";
                case 0x16:
                    return "Internal data transfer error";
                case 0x17:
                    return "Unauthorised case opening";
                case 0x18:
                    return "Hardware sabotage";
                case 0x20:
                    return "Sensor related security breach attempt: no further details";
                case 0x21:
                    return "Sensor authentication failure";
                case 0x22:
                    return "Sensor stored data integrity error";
                case 0x23:
                    return "Sensor internal data transfer error";
                case 0x24:
                    return "Sensor unauthorised case opening";
                case 0x25:
                    return "Sensor hardware sabotage";
                case 0x30:
                    return "Recording equipment fault: no further details";
                case 0x31:
                    return "VU internal fault";
                case 0x32:
                    return "Printer fault";
                case 0x33:
                    return "Display fault";
                case 0x34:
                    return "Downloading fault";
                case 0x35:
                    return "Sensor fault";
                case 0x40:
                    return "Card fault: no further details";
                default:
                    // For example 0x26 or 0x41 gives "RFU" and 0xC3 gives "Manufacturer specific";
                    // an unsigned byte is never negative, so this one comparison splits the
                    // remaining codes at 128.
                    return eventFaultType >= 0x80 ? "Manufacturer specific" : "RFU";
            }
        }
    }
}
