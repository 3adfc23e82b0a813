/*
 * Holds a one-byte count as a short. The byte constructor converts it through
 * ConvertIntoUnsigned1ByteInt, and the default is 0.
 */
namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    public class SimilarEventsNumber : DataClass
    {
        public const int size = 1;
        private short similarEventsNumber;

        public SimilarEventsNumber()
        {
            similarEventsNumber = 0;
        }

        public SimilarEventsNumber(byte b)
        {
            similarEventsNumber = ConvertIntoUnsigned1ByteInt(b);
        }

        public short getSimilarEventsNumber()
        {
            return similarEventsNumber;
        }

        /// <summary>
        /// Takes any short without a range check, so values beyond one byte can be stored.
        /// </summary>
        public void setSimilarEventsNumber(short similarEventsNumber)
        {
            this.similarEventsNumber = similarEventsNumber;
        }
    }
}
