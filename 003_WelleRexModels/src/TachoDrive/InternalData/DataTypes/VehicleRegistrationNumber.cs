/*
 * Decodes a 14-byte registration number in which byte 0 is a code page and bytes 1–13 are the
 * characters. Each constructor fills two sets of fields: the raw ones (_codePage,
 * _vehicleRegNumber) and the codePage and vehicleRegNumber properties that XML serialization
 * writes.
 */
using System;
using System.Xml.Serialization;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    [XmlRootAttribute("VehicleRegistrationNumber", Namespace = "")]
    public class VehicleRegistrationNumber : DataClass
    {
        public static new int size = 14;

        private short _codePage;
        private byte[] _vehicleRegNumber;

        private ushort _codePageField;
        private string _vehicleRegNumberField;

        public VehicleRegistrationNumber()
        {
            _codePage = 0;
            _vehicleRegNumber = new byte[13];

            codePage = 0;
            vehicleRegNumber = string.Empty;
        }

        /// <summary>
        /// value needs at least 14 bytes. For example, a code page byte followed by "AB 123" and
        /// space padding yields vehicleRegNumber "AB 123" once Trim drops the trailing spaces.
        /// </summary>
        public VehicleRegistrationNumber(byte[] value)
        {            
            _codePage = ConvertIntoUnsigned1ByteInt(value[0]);
            _vehicleRegNumber = ArrayCopy(value, 1, value.Length - 1);


            codePage = (ushort)ConvertIntoUnsigned1ByteInt(value[0]);

            // Each byte is widened to a char, so the code page is stored but not applied to the
            // decoding.
            char[] vrnChar = new char[size - 1];
            Array.Copy(value, 1, vrnChar, 0, size - 1);
            vehicleRegNumber = new string(vrnChar).Trim();
        }

        /// <summary>
        /// Takes the code page separately. vehicleRegNumber must hold at least 13 bytes, which are
        /// decoded as in the byte constructor.
        /// </summary>
        public VehicleRegistrationNumber(byte codePage, byte[] vehicleRegNumber)
        {
            _codePage = ConvertIntoUnsigned1ByteInt(codePage);
            _vehicleRegNumber = ArrayCopy(vehicleRegNumber, 0,13);


            this.codePage = (ushort)ConvertIntoUnsigned1ByteInt(codePage);

            char[] vrnChar = new char[size - 1];
            Array.Copy(vehicleRegNumber, 0, vrnChar, 0, size - 1);
            this.vehicleRegNumber = new string(vrnChar).Trim();
        }

        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ushort codePage
        {
            get
            {
                return _codePageField;
            }
            set
            {
                _codePageField = value;
            }
        }

        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string vehicleRegNumber
        {
            get
            {
                return _vehicleRegNumberField;
            }
            set
            {
                _vehicleRegNumberField = value;
            }
        }
    }
}
