/*
 * Stores one manufacturer code byte, widened to a short through ConvertIntoUnsigned1ByteInt, and
 * returns it unchanged; the parameterless constructor, which ExtendedSerialNumber uses for its
 * default, gives 0.
 */
namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    /// <summary>
    /// Code of the equipment manufacturer, one unsigned byte.
    /// </summary>
    public class ManufacturerCode : DataClass
    {
        public const int size = 1;
        private short manufacturerCode;

        public ManufacturerCode()
        {
            manufacturerCode = 0;
        }

        public ManufacturerCode(byte b)
        {
            manufacturerCode = ConvertIntoUnsigned1ByteInt(b);
        }

        public short getManufacturerCode()
        {
            return manufacturerCode;
        }
    }
}
