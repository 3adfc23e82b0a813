/*
 * Splits an 8-byte extended serial number into its parts by fixed offsets and returns each through
 * a getter. The byte constructor reads up to index 7, so it needs at least 8 bytes; the
 * parameterless one gives zero values, an empty month-year string and a default ManufacturerCode.
 */
namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    /// <summary>
    /// Extended serial number of a piece of equipment, 8 bytes: serial number 0-3 (unsigned),
    /// month and year of manufacture 4-5 (BCD "MMYY"), equipment type 6, manufacturer code 7.
    /// </summary>
    public class ExtendedSerialNumber : DataClass
    {
        public const int size = 8;
        /// <summary>
        /// A long, because the unsigned 4-byte value can reach 4294967295, beyond the range of int.
        /// </summary>
        private long serialNumber;
        private string monthYear;
        private short type;
        private ManufacturerCode manufacturerCode;

        public ExtendedSerialNumber()
        {
            serialNumber = 0;
            monthYear = string.Empty;
            type = 0;
            manufacturerCode = new ManufacturerCode();
        }

        public ExtendedSerialNumber(byte[] value)
        {
            serialNumber = ConvertIntoUnsigned4ByteInt(ArrayCopy(value, 0, 4));
            monthYear = ConvertBCDStringIntoString(ArrayCopy(value, 4, 2));
            // Byte 6 is kept as a plain number, not as an EquipmentType object.
            type = ConvertIntoUnsigned1ByteInt(value[6]);
            manufacturerCode = new ManufacturerCode(value[7]);
        }

        public long getSerialNumber()
        {
            return serialNumber;
        }

        public string getMonthYearString()
        {
            return monthYear;
        }

        public short getType()
        {
            return type;
        }

        public ManufacturerCode getManufacturerCode()
        {
            return manufacturerCode;
        }
    }
}
