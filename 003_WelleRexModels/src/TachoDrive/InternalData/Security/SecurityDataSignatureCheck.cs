/*
 * Gathers the inputs of an RSA signature check: the signed data, the key parts and the ciphered
 * and deciphered signatures. Whichever data setter is used, the data is kept as both bytes and hex
 * text. setCipheredSignature keeps a fixed 128-byte signature. isValidData compares the hash's hex
 * text with the last 40 hex characters of the deciphered signature.
 */
using System;
using WelleRex.Models.TachoDrive.InternalData.DataTypes;

namespace WelleRex.Models.TachoDrive.InternalData.Security
{
    public class SecurityDataSignatureCheck
	{
        private byte[] DataByteArray;
        private String DataHexString;
        /// <summary>
        /// 20 bytes, which is 40 hex characters, the length of the slice isValidData compares.
        /// </summary>
        private byte[] DataSHAHash;

        private String rsaPublicKeyModulusHexString;
        private String rsaPublicKeyExponentHexString;
        private RSAKeyModulus rsaPublicKeyModulusByteArray;
        private RSAKeyPublicExponent rsaPublicKeyExponentByteArray;

        private PublicKey RSAPublicKey;

        private Signature cipheredSignature;
        private Signature decipheredSignature;


        public SecurityDataSignatureCheck()
        {
            DataByteArray = new byte[0];
            DataHexString = String.Empty;
            DataSHAHash = new byte[20];

            rsaPublicKeyModulusHexString = String.Empty;
            rsaPublicKeyExponentHexString = String.Empty;
            rsaPublicKeyModulusByteArray = new RSAKeyModulus();
            rsaPublicKeyExponentByteArray = new RSAKeyPublicExponent();

            RSAPublicKey = null;

            cipheredSignature = new Signature();
            decipheredSignature = new Signature();
        }

        public byte[] getDataByteArray()
        {
            return DataByteArray;
        }

        public void setDataByteArray(byte[] dataByteArray)
        {
            this.DataByteArray = dataByteArray;
            // Keeps the hex copy in step with the bytes; a null or empty array leaves the hex text
            // null, because ByteArrayToHexString returns null for both.
            this.DataHexString = (new SecurityByteArrayTools()).ByteArrayToHexString(dataByteArray);
        }

        public String getDataHexString()
        {
            return DataHexString;
        }

        public void setDataHexString(String dataHexString)
        {
            // An odd-length string leaves the byte array null, while the hex text is still stored
            // exactly as given.
            this.DataByteArray = (new SecurityByteArrayTools()).HexStringToByteArray(dataHexString);
            this.DataHexString = dataHexString;
        }

        public String getDataSHAHashHexString()
        {
            return "";
        }

        public byte[] getRSAPublicKeyModulusByteArray()
        {
            return rsaPublicKeyModulusByteArray.getRSAKeyModulus();
        }

        public String getRSAPublicKeyModulusHexString()
        {
            return rsaPublicKeyModulusHexString;
        }

        public byte[] getRSAPublicKeyExponentByteArray()
        {
            return rsaPublicKeyExponentByteArray.getRSAKeyPublicExponent();
        }

        public String getRSAPublicKeyExponentHexString()
        {
            return rsaPublicKeyExponentHexString;
        }

        public byte[] getCipheredSignature()
        {
            return cipheredSignature.getSignature();
        }

        public void setCipheredSignature(byte[] cipheredSignature)
        {
            byte[] cipheredSignatureByteArray = new byte[128];

            // Only the first 128 bytes are kept. A shorter array makes Array.Copy throw before the
            // stored signature is replaced.
            Array.Copy(cipheredSignature, 0, cipheredSignatureByteArray, 0, 128);

            this.cipheredSignature = new Signature(cipheredSignatureByteArray);
        }

        public byte[] getDecipheredSignatureByteArray()
        {
            return decipheredSignature.getSignature();
        }

        public String getDecipheredSignatureHexString()
        {
            return new SecurityByteArrayTools().ByteArrayToHexString(decipheredSignature.getSignature());
        }

        public bool isValidData()
        {
            // A 128-byte signature is 256 hex characters, and characters 216 to 255 are bytes 108
            // to 127, its last 20 bytes. Substring throws if the hex text is null or shorter than
            // 256 characters; otherwise the result is true only when CompareTo reports the strings
            // equal.
            if (getDataSHAHashHexString().CompareTo(getDecipheredSignatureHexString().Substring(216, 40)) == 0) {
				return true;
			} else {
				return false;
			}
        }
    }
}
