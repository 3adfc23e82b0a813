/*
 * Splits an 8-byte vehicle unit software identification into a 4-byte version and a 4-byte
 * installation date and exposes both through get/set pairs. The byte constructor logs the version
 * at the extended info level; the parameterless one creates empty parts.
 */
namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    // Purpose: Vehicle Unit (VU) Software Identification. Section: A.3.1.1


    // ============================================================================================
    // CLASSE VuSoftwareIdentification
    // --------------------------------------------------------------------------------------------

    public class VuSoftwareIdentification : DataClass
    {
        /// <summary>
        /// Bytes 0 to 3 hold the version and bytes 4 to 7 the installation date, matching the
        /// offsets the byte constructor uses.
        /// </summary>
        public const int size = 8; // software version (4) + installation date (4)
        private VuSoftwareVersion vuSoftwareVersion;
        private VuSoftInstallationDate vuSoftInstallationDate;
        /// <summary>
        /// Created only by the byte constructor; null in instances from the parameterless
        /// constructor.
        /// </summary>
        private DebugLogger debugLogger;

        // ===============================================================================
        public VuSoftwareIdentification()
        {
            vuSoftwareVersion = new VuSoftwareVersion();
            vuSoftInstallationDate = new VuSoftInstallationDate();
        } // VuSoftwareIdentification

        // -------------------------------------------------------------------------------

        public VuSoftwareIdentification(byte[] value)
        {
            debugLogger = new DebugLogger();

            // Offsets 0 and 4 each take 4 bytes, together the 8 bytes of size.
            vuSoftwareVersion = new VuSoftwareVersion(ArrayCopy(value, 0, 4));
            debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Vehicle unit software version: %s\n", vuSoftwareVersion.getVuSoftwareVersion());

            debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Software installation date:");
            vuSoftInstallationDate = new VuSoftInstallationDate(ArrayCopy(value, 4, 4));
        } // VuSoftwareIdentification

        // -------------------------------------------------------------------------------

        public VuSoftwareVersion getVuSoftwareVersion()
        {
            return vuSoftwareVersion;
        } // getVuSoftwareVersion

        // -------------------------------------------------------------------------------

        public void setVuSoftwareVersion(VuSoftwareVersion vuSoftwareVersion)
        {
            this.vuSoftwareVersion = vuSoftwareVersion;
        } // setVuSoftwareVersion

        // -------------------------------------------------------------------------------

        public VuSoftInstallationDate getVuSoftInstallationDate()
        {
            return vuSoftInstallationDate;
        } // getVuSoftInstallationDate

        // -------------------------------------------------------------------------------

        public void setVuSoftInstallationDate(VuSoftInstallationDate vuSoftInstallationDate)
        {
            this.vuSoftInstallationDate = vuSoftInstallationDate;
        } // setVuSoftInstallationDate
    } // VuSoftwareIdentification
} // WelleRex.Models.TachoDrive.InternalData.DataTypes
