/*
 * Splits a 116-byte vehicle-unit identification block into seven field objects, each built from
 * its own copied slice at a fixed offset. All parsing happens in the constructor, which also logs
 * most fields at the extended-info level as soon as each one is built. The getters only return the
 * objects made there.
 */
namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    /// <summary>
    /// Identification of the vehicle unit, 116 bytes: manufacturer name 0-35, manufacturer
    /// address 36-71, part number 72-87, serial number 88-95, software identification 96-103,
    /// manufacturing date 104-107, approval number 108-115.
    /// </summary>
    public class VuIdentification : DataClass
    {
        /// <summary>
        /// Total length of the block: the last slice starts at 108 and is 8 bytes long, and 108 + 8
        /// = 116.
        /// </summary>
        public const int size = 116;
        private VuManufacturerName vuManufacturerName;
        private VuManufacturerAddress vuManufacturerAddress;
        private VuPartNumber vuPartNumber;
        private VuSerialNumber vuSerialNumber;
        private VuSoftwareIdentification vuSoftwareIdentification;
        private VuManufacturingDate vuManufacturingDate;
        private VuApprovalNumber vuApprovalNumber;
        private DebugLogger debugLogger;

        /// <summary>
        /// The slices are contiguous and follow the summary's layout: 0+36 ends at 36, 36+36 at 72,
        /// 72+16 at 88, 88+8 at 96, 96+8 at 104, 104+4 at 108 and 108+8 at 116. Each field class
        /// therefore gets only its own bytes, so shifting one offset moves every field after it.
        /// </summary>
        public VuIdentification(byte[] value)
        {
            debugLogger = new DebugLogger();

            vuManufacturerName = new VuManufacturerName(ArrayCopy(value, 0, 36));
            debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Manufacturer name: %s\n", vuManufacturerName.getNameString());

            vuManufacturerAddress = new VuManufacturerAddress(ArrayCopy(value, 36, 36));
            debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Manufacturer address: %s\n", vuManufacturerAddress.getAddressString());

            vuPartNumber = new VuPartNumber(ArrayCopy(value, 72, 16));
            debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Part number: %s\n", vuPartNumber.getVuPartNumber());

            vuSerialNumber = new VuSerialNumber(ArrayCopy(value, 88, 8));
            debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Serial number: %d\n", vuSerialNumber.getSerialNumber());

            vuSoftwareIdentification = new VuSoftwareIdentification(ArrayCopy(value, 96, 8));

            // Unlike the other fields, this line is logged before its field is built, and it
            // carries no value.
            debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Manufacturing date:");
            vuManufacturingDate = new VuManufacturingDate(ArrayCopy(value, 104, 4));

            vuApprovalNumber = new VuApprovalNumber(ArrayCopy(value, 108, 8));
            debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Approval number: %s\n", vuApprovalNumber.getVuApprovalNumber());
        }

        /// <summary>
        /// The getters hand out the objects built in the constructor; no getter parses again or
        /// copies anything.
        /// </summary>
        public VuManufacturerName getVuManufacturerName()
        {
            return vuManufacturerName;
        }

        public VuManufacturerAddress getVuManufacturerAddress()
        {
            return vuManufacturerAddress;
        }

        public VuPartNumber getVuPartNumber()
        {
            return vuPartNumber;
        }

        public VuSerialNumber getVuSerialNumber()
        {
            return vuSerialNumber;
        }

        public VuSoftwareIdentification getVuSoftwareIdentification()
        {
            return vuSoftwareIdentification;
        }

        public VuManufacturingDate getVuManufacturingDate()
        {
            return vuManufacturingDate;
        }

        public VuApprovalNumber getVuApprovalNumber()
        {
            return vuApprovalNumber;
        }
    }
}
