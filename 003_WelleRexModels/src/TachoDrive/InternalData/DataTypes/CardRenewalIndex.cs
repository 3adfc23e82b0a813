/*
 * Stores one card renewal index byte as a char. The default is NUL, and any byte from 0 to 255
 * passes through unchanged.
 */
using System.Xml.Serialization;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    using System;
    
    
    /// <comment>7.5.2.5 byte <Card Renewal Index></comment>
    public class CardRenewalIndex : DataClass
    {
        
        private char _cardRenewalIndex;

        public CardRenewalIndex()
            : base()
        {
            this._cardRenewalIndex = '\0';
        }

        public CardRenewalIndex(byte cardRenewalIndex)
            : base()
        {
            // Widening byte to char keeps the code point; for example, byte 0x30 reads back as '0'
            // through the property.
            this._cardRenewalIndex = (char)cardRenewalIndex;
        }

        public char cardRenewalIndex
        {
            get
            {
                return this._cardRenewalIndex;
            }
            set
            {
                this._cardRenewalIndex = value;
            }
        }
    }
}
