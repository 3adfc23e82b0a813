/*
 * Holds a vehicle unit part number of at most 16 characters, read from 16 raw bytes or set from a
 * string.
 */
using System;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    public class VuPartNumber : DataClass
    {
        public const int size = 16;

        private String vuPartNumber;

        public VuPartNumber()
        {
            vuPartNumber = string.Empty;
        }

        /// <summary>
        /// Turns the first 16 bytes into chars one for one, with no trimming, so the result is
        /// always 16 characters long, including any padding bytes.
        /// </summary>
        public VuPartNumber(byte[] value)
        {
            char[] temp = new char[size];
            Array.Copy(value, temp, size);
            vuPartNumber = new string(temp);
        }

        public VuPartNumber(string vuPartNumber)
        {
            setVuPartNumber(vuPartNumber);
        }

        public String getVuPartNumber()
        {
            return vuPartNumber;
        }

        /// <summary>
        /// Keeps at most the first 16 characters. For example, a 20-character input loses its last
        /// 4 characters, while shorter input is stored whole.
        /// </summary>
        public void setVuPartNumber(String vuPartNumber)
        {
            int length = vuPartNumber.Length;
            if (length > size)
            {
                length = size;
            }
            this.vuPartNumber = vuPartNumber.Substring(0, length);
        }
    }
}
