namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    /// <summary>
    /// Card number, 16 bytes, read in one of two ways by the card type. Driver card: driver
    /// identification 0-13, replacement index 14, renewal index 15. Other cards: owner
    /// identification 0-12, consecutive index 13, replacement index 14, renewal index 15.
    /// </summary>
    public class CardNumber : DataClass
    {
        public const int size = 16;
        private string ownerIdentification;
        private string driverIdentification;
        private CardConsecutiveIndex cardConsecutiveIndex;
        private CardReplacementIndex cardReplacementIndex;
        private CardRenewalIndex cardRenewalIndex;

        public CardNumber()
        {
            ownerIdentification = string.Empty;
            driverIdentification = string.Empty;
            cardConsecutiveIndex = new CardConsecutiveIndex();
            cardReplacementIndex = new CardReplacementIndex();
            cardRenewalIndex = new CardRenewalIndex();
        }

        public CardNumber(byte[] value, EquipmentType cardType)
            : this()
        {
            if (cardType.getEquipmentType() == 1)
            {
                driverIdentification = GetString(value, 0, 14);
            }
            else
            {
                ownerIdentification = GetString(value, 0, 13);
                cardConsecutiveIndex = new CardConsecutiveIndex(value[13]);
            }

            cardReplacementIndex = new CardReplacementIndex(value[14]);
            cardRenewalIndex = new CardRenewalIndex(value[15]);
        }

        private static string GetString(byte[] value, int from, int length)
        {
            char[] chars = new char[length];
            for (int i = 0; i < length; i++)
            {
                chars[i] = (char)value[from + i];
            }
            return new string(chars);
        }

        /// <summary>
        /// The driver identification of a driver card, else the owner identification; this is
        /// what the OwnerDriverIdentification columns hold.
        /// </summary>
        public string GetOwnerDriverIdentification()
        {
            return string.IsNullOrEmpty(driverIdentification) ? ownerIdentification : driverIdentification;
        }

        /// <summary>
        /// The whole card number as printed on the card, for example "DF00000000001000": the
        /// identification, the consecutive index of a non-driver card, then the replacement and
        /// renewal indexes. Unset indexes are left out.
        /// </summary>
        public string getCardNumberComplete()
        {
            string complete = GetOwnerDriverIdentification();
            if (string.IsNullOrEmpty(driverIdentification))
            {
                complete += cardConsecutiveIndex.cardConsecutiveIndex;
            }
            complete += cardReplacementIndex.cardReplacementIndex.ToString() + cardRenewalIndex.cardRenewalIndex;
            return complete.Replace("\0", "");
        }

        public string getOwnerIdentification()
        {
            return ownerIdentification;
        }

        public void setOwnerIdentification(string ownerIdentification)
        {
            this.ownerIdentification = ownerIdentification;
        }

        public string getDriverIdentification()
        {
            return driverIdentification;
        }

        public void setDriverIdentification(string driverIdentification)
        {
            this.driverIdentification = driverIdentification;
        }

        public CardConsecutiveIndex getCardConsecutiveIndex()
        {
            return cardConsecutiveIndex;
        }

        public CardReplacementIndex getCardReplacementIndex()
        {
            return cardReplacementIndex;
        }

        public void setCardReplacementIndex(CardReplacementIndex cardReplacementIndex)
        {
            this.cardReplacementIndex = cardReplacementIndex;
        }

        public CardRenewalIndex getCardRenewalIndex()
        {
            return cardRenewalIndex;
        }

        public void setCardRenewalIndex(CardRenewalIndex cardRenewalIndex)
        {
            this.cardRenewalIndex = cardRenewalIndex;
        }
    }
}
