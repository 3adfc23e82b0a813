/*
 * Parses a block of calibration records in which byte 0 is the record count and each 167-byte
 * VuCalibrationRecord follows from offset 1.
 */
using System.Collections.Generic;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    public class VuCalibrationData : DataClass
    {
        private int _size;

        private short noOfVuCalibrationRecords;
        private List<VuCalibrationRecord> vuCalibrationRecords = new List<VuCalibrationRecord>(20); // 20 * 167 = 3.340 byte

        public VuCalibrationData(byte[] value)
        {
            noOfVuCalibrationRecords = DataClass.ConvertIntoUnsigned1ByteInt(value[0]);

            // For example, 2 records give _size 1 + 334 = 335, with record 1 starting at offset
            // 168; value must hold that many bytes.
            _size = 1 + (noOfVuCalibrationRecords * 167);

            if (noOfVuCalibrationRecords != 0)
            {
                for (int i = 0; i < noOfVuCalibrationRecords; i++)
                {
                    byte[] vuCalibrationRecord = DataClass.ArrayCopy(value, (1 + (i * 167)), 167);
                    VuCalibrationRecord record = new VuCalibrationRecord(vuCalibrationRecord);
                    vuCalibrationRecords.Add(record);
                }
            }
        }
    }
}
