using System.Xml.Schema;
using System.Xml.Serialization;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    /// <summary>
    /// A code page byte followed by 35 name bytes, 36 in all. Each name byte becomes the char
    /// with the same number (the code page is not applied) and the padding is trimmed.
    /// getNameString and getCodePage read the same values as the name and codePage properties.
    /// </summary>
    public class Name : DataClass
    {
        public static int size = (1 + 35);

        public Name()
        {
            codePage = 0;
            name = string.Empty;
        }

        public Name(byte[] value)
        {
            codePage = (ushort)ConvertIntoUnsigned1ByteInt(value[0]);

            char[] nameChar = new char[size - 1];
            for (int i = 0; i < nameChar.Length; i++)
            {
                nameChar[i] = (char)value[1 + i];
            }
            name = new string(nameChar).Trim().Replace("\0", "");
        }

        public short getCodePage()
        {
            return (short)codePage;
        }

        public string getNameString()
        {
            return name;
        }

        /// <summary>
        /// The debug output prints a Name object with %s, so it reads as the name itself.
        /// </summary>
        public override string ToString()
        {
            return name;
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public ushort codePage { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string name { get; set; }
    }
}
