namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    /// <summary>
    /// Odometer value in km, three bytes unsigned big-endian (0 to 16777215; 0xFFFFFF is the
    /// value a unit writes for "not set").
    /// </summary>
    public class OdometerShort : DataClass
    {
        public const int size = 3;
        private int odometerShort;

        public OdometerShort()
        {
            odometerShort = 0;
        }

        public OdometerShort(byte[] value)
        {
            odometerShort = ConvertIntoUnsigned3ByteInt(ArrayCopy(value, 0, size));
        }

        public int getOdometerShort()
        {
            return odometerShort;
        }

        public void setOdometerShort(int odometerShort)
        {
            this.odometerShort = odometerShort;
        }
    }
}
