using System.Xml.Schema;
using System.Xml.Serialization;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    
    
    /// <Description>
    /// Used to represent a code page coded over one byte + the address field
    /// 7.5.4.2	<Address>
    /// The first byte indicates the code page
    /// The 35 remaining bytes are the address field
    /// A card may have one address :
    /// • The native address :
    /// The <Card Holder Identification> data type contains the native address of the holder. The card issuing authority is responsible for the validity
    /// of that native address.
    /// EUR_DRVCRD_a043 : For a driver card, a European workshop card or a control card, the native address is the last address (and the only one)
    /// stored in the card.
    /// EUR_DRVCRD_a044 : For a motion sensor (i.e. the responsible authority is not the Member State anymore, so addresses cannot be dis-
    /// played locally), the native address shall be an empty address composed of 36 x 00 (codepage + address).
    /// Shall the card be wrongly inserted in a motion sensor, a check will not result in a wrong result on this basis.
    /// </Description>
    public class Address : DataClass
    {
        /// <summary>
        /// One code page byte plus 35 address bytes, 36 in all. A buffer given to Address(byte[])
        /// must hold at least this many bytes.
        /// </summary>
        public static int size = (1 + 35);

        private short _codePage;

        private byte[] _address;

        public Address()
            : base()
        {
            // The default leaves address as an empty string while _address is 35 zero bytes, so
            // getAddressString() and address differ on a new instance.
            this._codePage = 0;
            this._address = new byte[35];
            this.codePage = 0;
            this.address = string.Empty;
        }

        public Address(byte[] value)
            : base()
        {
            this._codePage = value[0];
            this.setAddress(ArrayCopy(value, 1, 35));
            // The private fields and the serialized properties are set separately. setCodePage and
            // setAddress change only the private fields, so codePage and address keep the values
            // from construction.
            this.codePage = value[0];
            // NUL characters are removed after trimming, so a zero-filled address becomes empty.
            this.address = this.getAddressString().Trim().Replace("\0", "");
        }

        public Address(byte codePage, byte[] address)
            : base()
        {
            this._codePage = codePage;
            this.setAddress(address);
            this.codePage = codePage;
            this.address = this.getAddressString().Trim().Replace("\0", "");
        }

        public short getCodePage()
        {
            return this._codePage;
        }

        public void setCodePage(short codePage)
        {
            this._codePage = codePage;
        }

        public byte[] getAddress()
        {
            return this._address;
        }

        public string getAddressString()
        {
            // Each byte becomes the char with the same number, so 0x41 gives 'A'. The code page
            // byte is not applied.
            char[] value = new char[this._address.Length];
            System.Array.Copy(this._address, value, this._address.Length);
            return new string(value);
        }

        public void setAddress(byte[] address)
        {
            this._address = ArrayCopy(address, 0, 35);
        }

        public string toString()
        {
            char[] value = new char[this._address.Length];
            System.Array.Copy(this._address, value, this._address.Length);
            return new string(value);
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = XmlSchemaForm.Unqualified)]
        public ushort codePage { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(Form = XmlSchemaForm.Unqualified)]
        public string address { get; set; }
    }
}
