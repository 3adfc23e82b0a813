namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    /// <summary>
    /// One byte: 0 no entry, 1 the driver entered activities by hand at card insertion.
    /// </summary>
    public class ManualInputFlag : DataClass
    {
        public const int size = 1;
        private bool manualInputFlag;

        public ManualInputFlag()
        {
            manualInputFlag = false;
        }

        public ManualInputFlag(byte b)
        {
            manualInputFlag = ConvertIntoUnsigned1ByteInt(b) == 1;
        }

        public bool getManualInputFlag()
        {
            return manualInputFlag;
        }
    }
}
