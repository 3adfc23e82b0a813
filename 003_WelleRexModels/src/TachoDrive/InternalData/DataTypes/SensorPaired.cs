/*
 * Parses a 20-byte paired sensor entry into serial number, approval number and first pairing date,
 * writing a debug line at the extended info level as it goes. A new DebugLogger is created per
 * instance in the constructor. There is no parameterless constructor, so each instance comes from
 * bytes, and the three getters return the parsed objects.
 */
namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    /// <summary>
    /// Motion sensor paired with the vehicle unit, 20 bytes: serial number 0-7, approval number
    /// 8-15, first pairing date 16-19.
    /// </summary>
    public class SensorPaired : DataClass
    {
        public const int size = 20;
        private SensorSerialNumber sensorSerialNumber;
        private SensorApprovalNumber sensorApprovalNumber;
        private SensorPairingDate sensorPairingDateFirst;
        private DebugLogger debugLogger;

        public SensorPaired(byte[] value)
        {
            debugLogger = new DebugLogger();

            sensorSerialNumber = new SensorSerialNumber(ArrayCopy(value, 0, 8));
            debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Sensor serial number: %d\n", sensorSerialNumber.getSerialNumber());

            sensorApprovalNumber = new SensorApprovalNumber(ArrayCopy(value, 8, 8));
            debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Sensor approval number: %s\n", sensorApprovalNumber.getSensorApprovalNumber());

            // Unlike the two lines above, which print values already parsed, this heading is
            // printed before the pairing date is built.
            debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Sensor pairing date first:");
            sensorPairingDateFirst = new SensorPairingDate(ArrayCopy(value, 16, 4));
        }

        public SensorSerialNumber getSensorSerialNumber()
        {
            return sensorSerialNumber;
        }

        public SensorApprovalNumber getSensorApprovalNumber()
        {
            return sensorApprovalNumber;
        }

        public SensorPairingDate getSensorPairingDateFirst()
        {
            return sensorPairingDateFirst;
        }
    }
}
