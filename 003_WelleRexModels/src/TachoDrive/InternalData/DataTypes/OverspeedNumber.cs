namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    /// <summary>
    /// Number of over speeding events since the last over speeding control, one unsigned byte.
    /// </summary>
    public class OverspeedNumber : DataClass
    {
        public const int size = 1;
        private short overspeedNumber;

        public OverspeedNumber()
        {
            overspeedNumber = 0;
        }

        public OverspeedNumber(byte b)
        {
            overspeedNumber = ConvertIntoUnsigned1ByteInt(b);
        }

        public short getOverspeedNumber()
        {
            return overspeedNumber;
        }

        public void setOverspeedNumber(short overspeedNumber)
        {
            this.overspeedNumber = overspeedNumber;
        }
    }
}
