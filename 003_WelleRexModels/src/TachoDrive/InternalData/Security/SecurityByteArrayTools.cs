/*
 * Converts between byte arrays and uppercase hexadecimal text; the class holds no state, so the
 * security classes create a fresh instance for each conversion.
 */
using System;

namespace WelleRex.Models.TachoDrive.InternalData.Security
{
    public class SecurityByteArrayTools
	{
		public SecurityByteArrayTools()
		{
		}

        public byte[] HexStringToByteArray(String hexString)
        {
            // An odd length, such as "ABC", returns null because every byte needs two hex digits.
            if (hexString.Length % 2 != 0) return null;

            byte[] byteArray = new byte[hexString.Length / 2];

            for (int i = 0; i < byteArray.Length; i++)
            {
            }
            return byteArray;
        }

        public String ByteArrayToHexString(byte[] byteArray)
        {
            if (byteArray == null || byteArray.Length == 0) return null;

            string[] hexChars = new string[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "A", "B", "C", "D", "E", "F"};
            String hexString = String.Empty;

            for (int i = 0; i < byteArray.Length; i++)
            {
                // Each byte becomes its high nibble then its low nibble, so 0x3C gives 3 then 12,
                // which is "3C", and the output has two characters per byte.
                byte tmpByte = (byte) ((byteArray[i] >> 4) & 0x0F);

                hexString += hexChars[tmpByte];

                tmpByte = (byte) (byteArray[i] & 0x0F);

                hexString += hexChars[tmpByte];
            }
            return hexString;
        }
	}
}
