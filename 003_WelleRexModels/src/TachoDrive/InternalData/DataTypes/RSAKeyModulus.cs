/*
 * Holds an RSA key modulus of size (128) bytes. The default constructor allocates zeros. The byte
 * constructor and the setter run their input through ArrayCopy from offset 0.
 */
namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    public class RSAKeyModulus : DataClass
    {
        public const int size = 128;
        private byte[] rsaKeyModulus;

        public RSAKeyModulus()
        {
            rsaKeyModulus = new byte[size];
        }

        public RSAKeyModulus(byte[] value)
        {
            setRSAKeyModulus(value);
        }
        /// <summary>
        /// Returns the stored array itself, not a copy.
        /// </summary>
        public byte[] getRSAKeyModulus()
        {
            return rsaKeyModulus;
        }

        public void setRSAKeyModulus(byte[] rsaKeyModulus)
        {
            this.rsaKeyModulus = ArrayCopy(rsaKeyModulus, 0, size);
        }
    }
}
