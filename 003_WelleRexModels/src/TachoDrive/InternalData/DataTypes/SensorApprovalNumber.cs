/*
 * Keeps a sensor approval number as text of at most size (8) characters, built either from raw
 * bytes or from a string that the setter truncates.
 */
using System;
using WelleRex.Models.TachoDrive.InternalData.DataTypes;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    public class SensorApprovalNumber : DataClass
    {
        public const int size = 8;
        private string sensorApprovalNumber;

        public SensorApprovalNumber()
        {
            sensorApprovalNumber = string.Empty;
        }
        /// <summary>
        /// Each of the first 8 bytes is widened to one char, so value needs at least 8 bytes, and
        /// any padding is kept rather than trimmed.
        /// </summary>
        public SensorApprovalNumber(byte[] value)
        {
            char[] sensorApprovalNumChar = new char[size];
            Array.Copy(value, sensorApprovalNumChar, size);
            sensorApprovalNumber = new string(sensorApprovalNumChar);
        }

        public SensorApprovalNumber(string sensorApprovalNumber)
        {
            setSensorApprovalNumber(sensorApprovalNumber);
        }
        public string getSensorApprovalNumber()
        {
            return sensorApprovalNumber;
        }

        /// <summary>
        /// Truncates to 8 characters; for example, a 10-character string keeps only its first 8. A
        /// null string throws on Length.
        /// </summary>
        public void setSensorApprovalNumber(string sensorApprovalNumber)
        {
            int len = sensorApprovalNumber.Length;
            if (len > 8)
            {
                len = 8;
            }
            this.sensorApprovalNumber = sensorApprovalNumber.Substring(0, len);
        }
    }
}
