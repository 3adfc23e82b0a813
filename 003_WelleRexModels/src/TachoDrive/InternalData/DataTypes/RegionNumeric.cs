namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    /// <summary>
    /// Numerical region code within a country, one unsigned byte (0 = no information).
    /// </summary>
    public class RegionNumeric : DataClass
    {
        public const int size = 1;
        private short regionNumeric;

        public RegionNumeric()
        {
            regionNumeric = 0;
        }

        public RegionNumeric(byte b)
        {
            regionNumeric = ConvertIntoUnsigned1ByteInt(b);
        }

        public short getRegionNumeric()
        {
            return regionNumeric;
        }
    }
}
