/*
 * Holds a VU approval number as text of at most 8 characters, taken from raw bytes or from a
 * string.
 */
using System;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    public class VuApprovalNumber : DataClass
    {
        public const int size = 8;
        private string vuApprovalNumber;

        public VuApprovalNumber()
        {
            vuApprovalNumber = string.Empty;
        }

        /// <summary>
        /// Widens each of the first 8 bytes to a char without trimming; value needs at least 8
        /// bytes.
        /// </summary>
        public VuApprovalNumber(byte[] value)
        {
            char[] vuSerialNumChar = new char[8];
            Array.Copy(value, vuSerialNumChar, 8);
            vuApprovalNumber = new string(vuSerialNumChar);
        }

        public VuApprovalNumber(string vuApprovalNumber)
        {
            setVuApprovalNumber(vuApprovalNumber);
        }
        public string getVuApprovalNumber()
        {
            return vuApprovalNumber;
        }

        /// <summary>
        /// Cuts longer strings to their first 8 characters; a null string throws on Length.
        /// </summary>
        public void setVuApprovalNumber(string vuApprovalNumber)
        {
            int len = vuApprovalNumber.Length;
            if (len > 8)
            {
                len = 8;
            }
            this.vuApprovalNumber = vuApprovalNumber.Substring(0, len);
        }
    }
}
