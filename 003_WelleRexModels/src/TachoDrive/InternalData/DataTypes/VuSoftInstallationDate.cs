/*
 * Gives the vehicle unit software installation date its own type on top of TimeReal; each
 * constructor passes its arguments unchanged to the matching TimeReal constructor, so byte parsing
 * and the long form work as they do in TimeReal.
 */
namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    // Purpose: Vehicle Unit (VU) Software Install Date. Section: A.3.1.1.2



    // ============================================================================================
    // CLASSE VuSoftInstallationDate
    // --------------------------------------------------------------------------------------------

    public class VuSoftInstallationDate : TimeReal
    {
        /// <summary>
        /// Leaves the value as the TimeReal parameterless constructor sets it.
        /// </summary>
        public VuSoftInstallationDate()
        {
        } // VuSoftInstallationDate

        // -------------------------------------------------------------------------------

        public VuSoftInstallationDate(byte[] value)
            : base(value)
        {
        } // VuSoftInstallationDate

        // -------------------------------------------------------------------------------

        public VuSoftInstallationDate(long i)
            : base(i)
        {
        } // VuSoftInstallationDate
    } // VuSoftInstallationDate
} // WelleRex.Models.TachoDrive.InternalData.DataTypes
