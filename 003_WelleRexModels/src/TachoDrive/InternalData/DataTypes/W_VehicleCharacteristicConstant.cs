/*
 * Wraps a two-byte vehicle characteristic constant as an int, read from raw bytes or set directly.
 */
namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    // ============================================================================================
    // CLASS W_VehicleCharacteristicConstant
    // --------------------------------------------------------------------------------------------

    public class W_VehicleCharacteristicConstant : DataClass
    {
        public const int size = 2;
        private int wVehicleCharacteristicConstant;

        // ===============================================================================
        public W_VehicleCharacteristicConstant()
        {
            wVehicleCharacteristicConstant = 0;
        } // W_VehicleCharacteristicConstant

        // -------------------------------------------------------------------------------

        public W_VehicleCharacteristicConstant(byte[] value)
        {
            // The whole array is converted, not a slice at an offset; size gives the two bytes
            // this field takes.
            wVehicleCharacteristicConstant = DataClass.ConvertIntoUnsigned2ByteInt(value);
        } // W_VehicleCharacteristicConstant

        // -------------------------------------------------------------------------------

        public int getWVehicleCharacteristicConstant()
        {
            return wVehicleCharacteristicConstant;
        } // getWVehicleCharacteristicConstant

        // -------------------------------------------------------------------------------

        public void setWVehicleCharacteristicConstant(int wVehicleCharacteristicConstant)
        {
            // There is no range check, so any int is stored as given, even one that does not fit
            // in two bytes.
            this.wVehicleCharacteristicConstant = wVehicleCharacteristicConstant;
        } // setWVehicleCharacteristicConstant
    } // W_VehicleCharacteristicConstant
} // WelleRex.Models.TachoDrive.InternalData.DataTypes
