/*
 * Decodes a specific-condition record of size (5) bytes: bytes 0–3 become the entry time through
 * TimeReal, and byte 4 becomes the condition type. The byte constructor also writes extended-info
 * debug lines, but only when those four time bytes are non-zero.
 */
namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    public class SpecificConditionRecord : DataClass
    {
        public const int size = 5;
        private TimeReal entryTime;
        private SpecificConditionType specificConditionType;

        /// <summary>
        /// Only the byte constructor creates the logger; it stays null after the default
        /// constructor.
        /// </summary>
        private DebugLogger debugLogger;

        public SpecificConditionRecord()
        {
            entryTime = new TimeReal();
            specificConditionType = new SpecificConditionType();
        }

        public SpecificConditionRecord(byte[] value)
        {
            debugLogger = new DebugLogger();

            // Decoded separately from TimeReal only to gate logging: a zero timestamp suppresses
            // both debug lines.
            long timestamp = DataClass.ConvertIntoUnsigned4ByteInt(DataClass.ArrayCopy(value, 0, 4));

            // Show debug information
            if (timestamp != 0)
                debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Specific condition date and time:");

            entryTime = new TimeReal(DataClass.ArrayCopy(value, 0, 4));

            // Byte 4 is cast to short, giving a type code from 0 to 255 that
            // SpecificConditionType.toString maps to text.
            specificConditionType = new SpecificConditionType((short)value[4]);

            // Show debug information
            if (timestamp != 0)
                debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Specific condition type: %s\n", specificConditionType.toString());
        }

        public TimeReal getEntryTime()
        {
            return entryTime;
        }

        public void setEntryTime(TimeReal entryTime)
        {
            this.entryTime = entryTime;
        }

        public SpecificConditionType getSpecificConditionType()
        {
            return specificConditionType;
        }

        public void setSpecificConditionType(SpecificConditionType specificConditionType)
        {
            this.specificConditionType = specificConditionType;
        }
    }
}
