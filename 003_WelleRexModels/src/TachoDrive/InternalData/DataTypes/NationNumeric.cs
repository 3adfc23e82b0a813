/*
 * Stores a country code in the serializable nationNumeric property and turns it into a country
 * name on request. The name comes from the nationNames table by index, then from a switch for the
 * three top codes, and otherwise is "RFU".
 */
using System.Xml.Schema;
using System.Xml.Serialization;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    /// <summary>
    /// Numerical code of a country, one byte; toString gives the country name ('0A'H is
    /// Switzerland).
    /// </summary>
    public class NationNumeric : DataClass
    {
        public const int size = 1;

        /// <summary>
        /// Indexed directly by the code, so the order is the encoding: entry 0 is 0x00 and entry 10
        /// is 0x0A; inserting or removing a name shifts every later country.
        /// </summary>
        private static readonly string[] nationNames = new string[]
        {
            "No information available", "Austria", "Albania", "Andorra", "Armenia", "Azerbaijan",
            "Belgium", "Bulgaria", "Bosnia and Herzegovina", "Belarus", "Switzerland", "Cyprus",
            "Czech Republic", "Germany", "Denmark", "Spain", "Estonia", "France", "Finland",
            "Liechtenstein", "Faeroe Islands", "United Kingdom", "Georgia", "Greece", "Hungary",
            "Croatia", "Italy", "Ireland", "Iceland", "Kazakhstan", "Luxembourg", "Lithuania",
            "Latvia", "Malta", "Monaco", "Republic of Moldova", "Macedonia", "Norway",
            "Netherlands", "Portugal", "Poland", "Romania", "San Marino", "Russian Federation",
            "Sweden", "Slovakia", "Slovenia", "Turkmenistan", "Turkey", "Ukraine", "Vatican City",
            "Yugoslavia"
        };

        public NationNumeric()
        {
            nationNumeric = 0;
        }

        public NationNumeric(byte b)
        {
            nationNumeric = ConvertIntoUnsigned1ByteInt(b);
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public short nationNumeric { get; set; }

        public string toString()
        {
            // The table holds 52 names, so 0x00 to 0x33 come from it; the lower bound guards
            // against the public setter, which can store a negative short.
            if (nationNumeric >= 0 && nationNumeric < nationNames.Length)
            {
                return nationNames[nationNumeric];
            }

            switch (nationNumeric)
            {
                case 0xFD:
                    return "European Community";
                case 0xFE:
                    return "Rest of Europe";
                case 0xFF:
                    return "Rest of the world";
                default:
                    return "RFU";
            }
        }
    }
}
