/*
 * Holds one card consecutive index byte as a char. The default is NUL, and the byte constructor
 * widens the raw byte with no range check, so any value from 0 to 255 is accepted.
 */
using System.Xml.Serialization;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    using System;
    
    
    /// <comment>7.5.2.4 byte <Card Consecutive Index></comment>
    public class CardConsecutiveIndex : DataClass
    {
        
        private char _cardConsecutiveIndex;

        public CardConsecutiveIndex()
            : base()
        {
            this._cardConsecutiveIndex = '\0';
        }

        public CardConsecutiveIndex(byte cardConsecutiveIndex)
            : base()
        {
            // The cast keeps the numeric value, so the char's code point equals the byte; for
            // example, 0x31 becomes '1'.
            this._cardConsecutiveIndex = (char)cardConsecutiveIndex;
        }

        public char cardConsecutiveIndex
        {
            get
            {
                return this._cardConsecutiveIndex;
            }
            set
            {
                this._cardConsecutiveIndex = value;
            }
        }
    }
}
