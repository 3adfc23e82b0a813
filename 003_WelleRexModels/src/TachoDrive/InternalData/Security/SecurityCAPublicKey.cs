/*
 * Splits a certification authority's public key record into an 8-byte authority identifier and a
 * 136-byte RSA public key. The key's modulus and exponent can then be read as raw bytes or as
 * uppercase hex text.
 */
using System;
using WelleRex.Models.TachoDrive.InternalData.DataTypes;

namespace WelleRex.Models.TachoDrive.InternalData.Security
{
    public class SecurityCAPublicKey
	{
        private CertificationAuthorityKID certificationAuthority;
        private PublicKey rsaPublicKey;

        /// <summary>
        /// Bytes 0 to 7 are the identifier and bytes 8 to 143 are the key. Input shorter than 144
        /// bytes makes Array.Copy throw, and any bytes after 143 are ignored.
        /// </summary>
        public SecurityCAPublicKey(byte[] caPublicKey)
        {
            byte[] caKIDByteArray = new byte[8];
            byte[] rsaPublicKeyByteArray = new byte[136];

            Array.Copy(caPublicKey, 0, caKIDByteArray, 0, 8);
            certificationAuthority = new CertificationAuthorityKID(caKIDByteArray);

            Array.Copy(caPublicKey, 8, rsaPublicKeyByteArray, 0, 136);
            rsaPublicKey = new PublicKey(rsaPublicKeyByteArray);
        }

        public CertificationAuthorityKID getCertificationAuthority()
        {
            return certificationAuthority;
        }
        public byte[] getPublicKeyModulusByteArray()
        {
            return rsaPublicKey.getRSAKeyModulus().getRSAKeyModulus();
        }
        /// <summary>
        /// The hex form comes from ByteArrayToHexString, so an empty modulus gives null rather than
        /// an empty string; the exponent getter below behaves the same way.
        /// </summary>
        public String getPublicKeyModulusHexString()
        {
            return new SecurityByteArrayTools().ByteArrayToHexString(rsaPublicKey.getRSAKeyModulus().getRSAKeyModulus());
        }
        public byte[] getPublicKeyExponentByteArray()
        {
            return rsaPublicKey.getRSAKeyPublicExponent().getRSAKeyPublicExponent();
        }
        public String getPublicKeyExponentHexString()
        {
            return new SecurityByteArrayTools().ByteArrayToHexString(rsaPublicKey.getRSAKeyPublicExponent().getRSAKeyPublicExponent());
        }
    }
}
