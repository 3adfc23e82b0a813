/*
 * Splits raw key bytes into a modulus object and an exponent object whose widths come from their
 * own classes, so size is always their sum.
 */
namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    /// <summary>
    /// RSA public key, 136 bytes: the 128-byte modulus followed by the 8-byte public exponent.
    /// </summary>
    public class PublicKey : DataClass
    {
        public const int size = RSAKeyModulus.size + RSAKeyPublicExponent.size;
        private RSAKeyModulus rsaKeyModulus;
        private RSAKeyPublicExponent rsaKeyPublicExponent;

        public PublicKey(byte[] value)
        {
            rsaKeyModulus = new RSAKeyModulus(ArrayCopy(value, 0, RSAKeyModulus.size));
            // The exponent starts at offset RSAKeyModulus.size, right after the modulus; with the
            // 128 and 8 bytes given above that is bytes 128 to 135.
            rsaKeyPublicExponent = new RSAKeyPublicExponent(ArrayCopy(value, RSAKeyModulus.size, RSAKeyPublicExponent.size));
        }

        public RSAKeyModulus getRSAKeyModulus()
        {
            return rsaKeyModulus;
        }

        public RSAKeyPublicExponent getRSAKeyPublicExponent()
        {
            return rsaKeyPublicExponent;
        }
    }
}
