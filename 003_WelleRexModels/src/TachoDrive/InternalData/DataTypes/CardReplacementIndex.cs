/*
 * Keeps one card replacement index byte as a char. The default is NUL, and the byte constructor
 * copies any value from 0 to 255 without checking it.
 */
using System.Xml.Serialization;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    using System;
    
    
    /// <comment>7.5.2.3 byte <Card Replacement Index></comment>
    public class CardReplacementIndex : DataClass
    {
        
        private char _cardReplacementIndex;

        public CardReplacementIndex()
            : base()
        {
            this._cardReplacementIndex = '\0';
        }

        public CardReplacementIndex(byte cardReplacementIndex)
            : base()
        {
            // The code point equals the raw byte, so a byte of 0x00 yields '\0', the same value as
            // the default constructor.
            this._cardReplacementIndex = (char)cardReplacementIndex;
        }

        public char cardReplacementIndex
        {
            get
            {
                return this._cardReplacementIndex;
            }
            set
            {
                this._cardReplacementIndex = value;
            }
        }
    }
}
