/*
 * Parses one 167-byte calibration record into typed fields read at fixed offsets, logging the
 * purpose, workshop name and both odometer values at the extended info level. All fields are
 * filled in the constructor and none has a getter, so the parsed values stay inside the instance.
 * The slices run back to back, each starting where the previous one ends, so changing one width
 * shifts every later offset.
 */
namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    /// <summary>
    /// One calibration stored in the vehicle unit, 167 bytes: purpose 0, workshop name 1-36,
    /// workshop address 37-72, workshop card number 73-90, card expiry date 91-94, VIN 95-111,
    /// registration identification 112-126, w 127-128, k 129-130, l 131-132, tyre size
    /// 133-147, authorised speed 148, old odometer 149-151, new odometer 152-154, old time
    /// 155-158, new time 159-162, next calibration date 163-166.
    /// </summary>
    public class VuCalibrationRecord : DataClass
    {
        public const int size = 167;
        private short calibrationPurpose;
        private Name workshopName;
        private Address workshopAddress;
        private FullCardNumber workshopCardNumber;
        private TimeReal workshopCardExpiryDate;
        private VehicleIdentificationNumber vehicleIdentificationNumber;
        private VehicleRegistrationIdentification vehicleRegistrationIdentification;
        private W_VehicleCharacteristicConstant wVehicleCharacteristicConstant;
        private int kConstantOfRecordingEquipment;
        private int lTyreCircumference;
        private TyreSize tyreSize;
        private SpeedAuthorised authorisedSpeed;
        private OdometerShort oldOdometerValue;
        private OdometerShort newOdometerValue;
        private TimeReal oldTimeValue;
        private TimeReal newTimeValue;
        private TimeReal nextCalibrationDate;
        private DebugLogger debugLogger;

        public VuCalibrationRecord(byte[] value)
        {
            debugLogger = new DebugLogger();
            // A separator line opens each record's block in the debug output.
            debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] ------------------------------------------------------------");

            calibrationPurpose = ConvertIntoUnsigned1ByteInt(value[0]);
            // %02x prints the purpose as two hex digits, for example 3 as 03.
            debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Calibration purpose: %02x\n", calibrationPurpose);

            // 36 bytes is Name.size, a code page byte and 35 characters.
            workshopName = new Name(ArrayCopy(value, 1, 36));
            debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Workshop name: %s\n", workshopName.getNameString());

            workshopAddress = new Address(ArrayCopy(value, 37, 36));
            workshopCardNumber = new FullCardNumber(ArrayCopy(value, 73, 18));
            workshopCardExpiryDate = new TimeReal(ArrayCopy(value, 91, 4));
            vehicleIdentificationNumber = new VehicleIdentificationNumber(ArrayCopy(value, 95, 17));
            vehicleRegistrationIdentification = new VehicleRegistrationIdentification(ArrayCopy(value, 112, 15));
            wVehicleCharacteristicConstant = new W_VehicleCharacteristicConstant(ArrayCopy(value, 127, 2));
            // k and l are plain unsigned 2-byte numbers, not wrapper objects; an int holds their
            // full range of 0 to 65535.
            kConstantOfRecordingEquipment = ConvertIntoUnsigned2ByteInt(ArrayCopy(value, 129, 2));
            lTyreCircumference = ConvertIntoUnsigned2ByteInt(ArrayCopy(value, 131, 2));
            tyreSize = new TyreSize(ArrayCopy(value, 133, 15));
            // A single byte at 148, between the tyre size ending at 147 and the old odometer
            // starting at 149.
            authorisedSpeed = new SpeedAuthorised(value[148]);
            oldOdometerValue = new OdometerShort(ArrayCopy(value, 149, 3));
            newOdometerValue = new OdometerShort(ArrayCopy(value, 152, 3));
            debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Odometer old/new: %d / %d\n", oldOdometerValue.getOdometerShort(), newOdometerValue.getOdometerShort());

            oldTimeValue = new TimeReal(ArrayCopy(value, 155, 4));
            newTimeValue = new TimeReal(ArrayCopy(value, 159, 4));
            // This slice ends at 166, the final byte of the 167-byte record.
            nextCalibrationDate = new TimeReal(ArrayCopy(value, 163, 4));
        }
    }
}
