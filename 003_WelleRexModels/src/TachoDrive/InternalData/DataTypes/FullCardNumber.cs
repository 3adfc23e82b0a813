using System.Xml.Schema;
using System.Xml.Serialization;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    /// <summary>
    /// Full card number, 18 bytes: card type 0, issuing member state 1, card number 2-17. The
    /// getters build their objects from the cardType, cardIssuingMemberState and cardNumber
    /// properties, so a number set through either form reads the same in both.
    /// </summary>
    public class FullCardNumber : DataClass
    {
        public const int size = 18;

        public FullCardNumber()
        {
            cardType = 0;
            cardIssuingMemberState = 0;
            cardNumber = new CardNumber();
        }

        public FullCardNumber(byte[] value)
        {
            cardType = (ushort)ConvertIntoUnsigned1ByteInt(value[0]);
            cardIssuingMemberState = (ushort)ConvertIntoUnsigned1ByteInt(value[1]);
            cardNumber = new CardNumber(ArrayCopy(value, 2, CardNumber.size), getCardType());
        }

        public EquipmentType getCardType()
        {
            return new EquipmentType((byte)cardType);
        }

        public NationNumeric getCardIssuingMemberState()
        {
            return new NationNumeric((byte)cardIssuingMemberState);
        }

        public CardNumber getCardNumber()
        {
            return cardNumber;
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public ushort cardType { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public ushort cardIssuingMemberState { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public CardNumber cardNumber { get; set; }
    }
}
