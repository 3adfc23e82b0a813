namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    // Purpose: Vehicle Unit (VU) IC serial number. Section: A.3.1.7


    // ============================================================================================
    // CLASSE VuSerialNumber
    // --------------------------------------------------------------------------------------------

    public class VuSerialNumber : ExtendedSerialNumber
    {
        /// <summary>
        /// All parsing is done by the extended serial number base class.
        /// </summary>
        public VuSerialNumber()
        {
        } // VuSerialNumber

        // -------------------------------------------------------------------------------

        public VuSerialNumber(byte[] value)
            : base(value)
        {
        } // VuSerialNumber
    } // VuSerialNumber
} // WelleRex.Models.TachoDrive.InternalData.DataTypes
