/*
 * Holds a vehicle identification number as text of up to 17 characters, filled from 17 raw bytes
 * or from a string. It is exposed for XML serialization through VehicleIdentificationNumberValue.
 */
using System;
using System.Xml.Serialization;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    [XmlRootAttribute("VehicleIdentificationNumber", Namespace = "")]
    public class VehicleIdentificationNumber : DataClass
    {
        /// <summary>
        /// Hides the inherited size; the code below uses the literal 17 rather than this field.
        /// </summary>
        public static new int size = 17;

        private string _vehicleIdentificationNumber;

        private DebugLogger debugLogger;

        public VehicleIdentificationNumber()
        {
            _vehicleIdentificationNumber = string.Empty;
        }

        /// <summary>
        /// Widens each of the first 17 bytes to a char without trimming, then logs the result;
        /// value needs at least 17 bytes.
        /// </summary>
        public VehicleIdentificationNumber(byte[] value)
        {
            debugLogger = new DebugLogger();

            char[] vinChar = new char[17];
            Array.Copy(value, vinChar, 17);
            _vehicleIdentificationNumber = new string(vinChar);

            // Show debug information
            debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Vehicle identification number: %s\n", _vehicleIdentificationNumber);
        }

        public VehicleIdentificationNumber(string vehicleIdentificationNumber)
        {
            VehicleIdentificationNumberValue = vehicleIdentificationNumber;
        }
        public string VehicleIdentificationNumberValue
        {
            get
            {
                return _vehicleIdentificationNumber;
            }
            // Keeps at most the first 17 characters; a null value throws on Length.
            set
            {
                int len = value.Length;
                if (len > 17)
                {
                    len = 17;
                }
                _vehicleIdentificationNumber = value.Substring(0, len);
            }
        }
    }
}
