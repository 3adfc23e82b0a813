/*
 * Holds an RSA public exponent of size (8) bytes. The default constructor allocates zeros. The
 * byte constructor shares the setter's path, which runs input through ArrayCopy from offset 0.
 */
namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    public class RSAKeyPublicExponent : DataClass
    {

        public const int size = 8;
        private byte[] rsaKeyPublicExponent;

        public RSAKeyPublicExponent()
        {
            rsaKeyPublicExponent = new byte[size];
        }

        public RSAKeyPublicExponent(byte[] value)
        {
            setRSAKeyPublicExponent(value);
        }
        /// <summary>
        /// Hands out the stored array itself, so edits by a caller change this object.
        /// </summary>
        public byte[] getRSAKeyPublicExponent()
        {
            return rsaKeyPublicExponent;
        }

        public void setRSAKeyPublicExponent(byte[] rsaKeyPublicExponent)
        {
            this.rsaKeyPublicExponent = ArrayCopy(rsaKeyPublicExponent, 0, size);
        }
    }
}
