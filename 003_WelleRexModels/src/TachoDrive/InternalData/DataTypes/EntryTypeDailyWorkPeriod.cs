namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    /// <summary>
    /// One-byte code saying how a daily work period time was obtained. The known codes are 0 to 5.
    /// </summary>
    public class EntryTypeDailyWorkPeriod : DataClass
    {
        /// <summary>
        /// Value: Card insertion Or time of entry
        /// </summary>
        public const short CARD_INSERTION_TIME_OR_TIME_OF_ENTRY = 0x0000;

        /// <summary>
        /// Value: Card withdrawal OR time of entry
        /// </summary>
        public const short CARD_WITHDRAWAL_TIME_OR_TIME_OF_ENTRY = 0x0001;

        /// <summary>
        /// Value: Manually entered Start time
        /// </summary>
        public const short MANUALLY_ENTERED_START_TIME = 0x0002;

        /// <summary>
        /// Value: Manually entered End time
        /// </summary>
        public const short MANUALLY_ENTERED_END_TIME = 0x0003;

        /// <summary>
        /// Value: Start time assumed by VU
        /// </summary>
        public const short START_TIME_ASSUMED_BY_VU = 0x0004;

        /// <summary>
        /// Value: End time assumed by VU
        /// </summary>
        public const short END_TIME_ASSUMED_BY_VU = 0x0005;

        /// <summary>
        /// The encoded length is one byte.
        /// </summary>
        public const int size = (1 * 1);

        private short entryTypeDailyWorkPeriod;

        /// <summary>
        /// Constructor
        /// </summary>
        public EntryTypeDailyWorkPeriod()
            : base()
        {
            // 0 equals CARD_INSERTION_TIME_OR_TIME_OF_ENTRY, so an unset instance reads as that
            // code.
            this.entryTypeDailyWorkPeriod = 0;
        }

        /// <summary>
        /// Constructor with parameter
        /// </summary>
        /// <param name="value">byte value to convert in unsigned integer</param>
        public EntryTypeDailyWorkPeriod(byte value)
            : base()
        {
            // Nothing here checks the result against the constants, so codes above 5 are kept as
            // read.
            this.entryTypeDailyWorkPeriod = ConvertIntoUnsigned1ByteInt(value);
        }

        /// <summary>
        /// Getter of the entry type daily work period value
        /// </summary>
        /// <returns>the entry type daily work period value</returns>
        public short getEntryTypeDailyWorkPeriod()
        {
            return this.entryTypeDailyWorkPeriod;
        }

        /// <summary>
        /// Setter of the entry type daily work period value
        /// </summary>
        /// <param name="entryTypeDailyWorkPeriod">value</param>
        public void setEntryTypeDailyWorkPeriod(short entryTypeDailyWorkPeriod)
        {
            // Any short is accepted. There is no range check against the defined codes.
            this.entryTypeDailyWorkPeriod = entryTypeDailyWorkPeriod;
        }
    }
}
