using Microsoft.Win32;

namespace WelleRex.Models.TachoDrive
{
/**
 * Configuration class that holds the global configuration of
 * the TachoDrive software.
 */

    public class Config
    {

        //the global configuration holder
        private static bool configureFromEnv = true;              //true if configuration should be loaded from system environment
        /// <summary>
        /// This is set through SetHexDumpWidth but has no getter.
        /// </summary>
        private static int hexDumpWidth = 16;                     //width for hexdump output in chars
        private static string eurPKPath = string.Empty;                   //path to EU root certificates
        private static bool noDetailedSpeedData = false; 

        public static bool GetConfigureFromEnv()
        {
            return configureFromEnv;
        }

        public static void SetConfigureFromEnv(bool pConfigureFromEnv)
        {
            configureFromEnv = pConfigureFromEnv;
        }

        public static void SetHexDumpWidth(int pHexDumpWidth)
        {
            hexDumpWidth = pHexDumpWidth;  
        }

        /// <summary>
        /// While configureFromEnv is true, this always clears and returns an empty path, discarding
        /// any value set by SetEURPKPath.
        /// </summary>
        public static string GetEURPKPath()
        {
            if (configureFromEnv)
            {
                eurPKPath = string.Empty;
            }
            return eurPKPath;
        }

        public static void SetEURPKPath(string pEURPKPath)
        {
            eurPKPath = pEURPKPath;
        }

        public static bool GetNoDetailedSpeedData()
        {
            return noDetailedSpeedData;
        }

        public static void SetNoDetailedSpeedData(bool pNoDetailedSpeedData)
        {
            noDetailedSpeedData = pNoDetailedSpeedData;
        }
    }
}
