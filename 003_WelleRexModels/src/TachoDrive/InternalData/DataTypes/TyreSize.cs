/*
 * Keeps a tyre size as text of at most size (15) characters.
 */
using System;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    public class TyreSize : DataClass
    {
        public const int size = 15;

        private string tyreSize;

        public TyreSize()
        {
            tyreSize = string.Empty;
        }

        /// <summary>
        /// Widens each of the first 15 bytes to a char, so value needs at least 15 bytes; padding
        /// is kept.
        /// </summary>
        public TyreSize(byte[] value)
        {
            char[] tyreSizeChar = new char[size];
            Array.Copy(value, tyreSizeChar, size);
            tyreSize = new string(tyreSizeChar);
        }

        public TyreSize(string tyreSize)
        {
            setTyreSize(tyreSize);
        }

        public string getTyreSize()
        {
            return tyreSize;
        }

        /// <summary>
        /// Truncates to size characters; for example, a 20-character string keeps its first 15. A
        /// null string throws on Length.
        /// </summary>
        public void setTyreSize(string tyreSize)
        {
            int len = tyreSize.Length;
            if (len > size)
            {
                len = size;
            }
            this.tyreSize = tyreSize.Substring(0, len);
        }
    }
}
