/*
 * Wraps one card slots status byte in a one-element array for hexBinary XML serialization. Two
 * accessors split that byte into two 4-bit slot codes, which are compared against the constants
 * below.
 */
using System.Xml.Schema;
using System.Xml.Serialization;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    /// <comment>7.5.2.6 Binary, on one byte <Card Slots Status></comment>
    public class CardSlotsStatus : DataClass
    {
        /// <summary>
        /// These constants range from 0 to 4 and describe one nibble, not the whole byte.
        /// </summary>
        public const byte NO_CARD_INSERTED = 0;
        public const byte DRIVER_CARD_INSERTED = 1;
        public const byte WORKSHOP_CARD_INSERTED = 2;
        public const byte CONTROL_CARD_INSERTED = 3;
        public const byte COMPANY_CARD_INSERTED = 4;

        private byte[] _cardSlotsStatus;

        public CardSlotsStatus()
            : base()
        {
            // With a null array, each getter below throws until cardSlotsStatus is assigned.
            this.cardSlotsStatus = null;
        }

        public CardSlotsStatus(byte cardSlotsStatus)
            : base()
        {
            // The byte goes into an array because the hexBinary property type is byte[].
            byte[] tmp = new byte[1];
            tmp[0] = cardSlotsStatus;
            this.cardSlotsStatus = tmp;
        }

        public byte getCardSlotsStatus()
        {
            return this.cardSlotsStatus[0];
        }
        public byte getCoDriverCardSlotsStatus()
        {
            // Takes the high nibble; for example, 0x31 shifts to 0x03, which is
            // CONTROL_CARD_INSERTED.
            return (byte)((this.cardSlotsStatus[0] >> 4) & 0x0F);
        }
        public byte GetDriverCardSlotsStatus()
        {
            // Masks the low nibble; for example, 0x31 gives 0x01, which is DRIVER_CARD_INSERTED.
            return (byte)(this.cardSlotsStatus[0] & 0x0F);
        }
        #region Properties
        [System.Xml.Serialization.XmlElementAttribute(Form = XmlSchemaForm.Unqualified, DataType = "hexBinary")]
        public byte[] cardSlotsStatus
        {
            get
            {
                return this._cardSlotsStatus;
            }
            set
            {
                this._cardSlotsStatus = value;
            }
        }
        #endregion
    }
}
