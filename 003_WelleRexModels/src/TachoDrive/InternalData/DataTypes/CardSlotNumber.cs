/*
 * Wraps the one-byte card slot value from a download and turns it into a readable slot name.
 */
namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    /// <summary>
    /// Slot a card was inserted in, one byte: 0 driver slot, 1 co-driver slot.
    /// </summary>
    public class CardSlotNumber : DataClass
    {
        public const int size = 1;
        private short cardSlotNumber;

        public CardSlotNumber()
        {
            // A default instance reads as the driver slot.
            cardSlotNumber = 0;
        }

        public CardSlotNumber(byte b)
        {
            cardSlotNumber = ConvertIntoUnsigned1ByteInt(b);
        }

        public short getCardSlotNumber()
        {
            return cardSlotNumber;
        }

        public string toString()
        {
            switch (cardSlotNumber)
            {
                case 0:
                    return "driver slot";
                case 1:
                    return "co-driver slot";
                // Any value other than 0 or 1 is reported as "unknown slot" rather than rejected.
                default:
                    return "unknown slot";
            }
        }
    }
}
