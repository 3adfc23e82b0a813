/*
 * Keeps a vehicle unit software version as a string of at most four characters, built from four
 * raw bytes or from a string cut to four characters.
 */
using System;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    // Purpose: Vehicle Unit (VU) Software Version. Section: A.3.1.1.1

    // ============================================================================================
    // CLASS VuSoftwareVersion
    // --------------------------------------------------------------------------------------------

    public class VuSoftwareVersion : DataClass
    {
        public const int size = 4; // 4 byte
        private String vuSoftwareVersion;

        // ===============================================================================
        public VuSoftwareVersion()
        {
            vuSoftwareVersion = string.Empty;
        } // VuSoftwareVersion

        // -------------------------------------------------------------------------------

        public VuSoftwareVersion(byte[] value)
        {
            // Array.Copy widens each byte to the char with the same code, so the first four bytes
            // become four characters; NUL bytes stay in the string, and an array shorter than four
            // throws ArgumentException.
            Char[] buffer = new char[4];
            Array.Copy(value, buffer, 4);
            vuSoftwareVersion = new String(buffer);
        } // VuSoftwareVersion

        // -------------------------------------------------------------------------------

        public VuSoftwareVersion(String vuSoftwareVersion)
        {
            setVuSoftwareVersion(vuSoftwareVersion);
        } // VuSoftwareVersion

        // -------------------------------------------------------------------------------

        public String getVuSoftwareVersion()
        {
            return vuSoftwareVersion;
        } // getVuSoftwareVersion

        // -------------------------------------------------------------------------------
        public void setVuSoftwareVersion(String vuSoftwareVersion)
        {
            // Cuts longer input to its first four characters, e.g. 12345 becomes 1234; shorter
            // input is kept as is, and null throws NullReferenceException.
            int strLen = vuSoftwareVersion.Length;
            if (strLen > 4) strLen = 4;
            this.vuSoftwareVersion = vuSoftwareVersion.Substring(0, strLen);
        } // setVuSoftwareVersion
    } // VuSoftwareVersion
} // WelleRex.Models.TachoDrive.InternalData.DataTypes
