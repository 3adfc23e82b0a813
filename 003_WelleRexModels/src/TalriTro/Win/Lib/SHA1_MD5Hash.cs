/*
 * Produces SHA-1 (algorithm 0) or MD5 (algorithm 1) digests of strings, byte arrays and whole
 * files, either as raw bytes or as lowercase hex strings of two digits per byte. The CryptHash
 * overloads then encrypt a hash, as text through Crypto.CryptString or as raw bytes through
 * Crypto.CryptDecryptByte, with a new Crypto built from the caller's key on each call, and
 * hex-encode the ciphertext. CryptHashComplete chains these steps: for Unicode it hashes, encrypts
 * the hex text and samples it down to 16 characters with StringSize16; for Ascii it encrypts the
 * raw digest and keeps the full hex. CryptFileHash does the same for a file and reports failure
 * through its bool result rather than an exception.
 */
using TalriTro.All.Lib;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Aes = TalriTro.All.Lib.Aes;

namespace TalriTro.Win.Lib
{
    /// <summary>
    /// SHA1・MD5を利用したハッシュ文字列を作成します。
    /// </summary>
    public class SHA1_MD5Hash
    {
        /// <summary>
        /// 入力文字列のハッシュ文字列（SHA-1またはMD5）を求めます。
        /// </summary>
        /// <param name="strInput">入力文字列</param>
        /// <param name="iAlgorithm">使用するハッシュアルゴリズム（0:SHA-1、1:MD5）</param>
        /// <returns></returns>
        public string HashString(string strInput, int iAlgorithm)
        {
            // Hashes the UTF-16 bytes of the input.
            return this.HashString(strInput, iAlgorithm, Crypto.EncodingType.Unicode);
        }

        /// <summary>
        /// 入力文字列のハッシュ文字列（SHA-1またはMD5）を求めます。
        /// </summary>
        /// <param name="strInput">入力文字列</param>
        /// <param name="iAlgorithm">使用するハッシュアルゴリズム（0:SHA-1、1:MD5）</param>
        /// <param name="encType">文字コード方式</param>
        /// <returns></returns>
        public string HashString(string strInput, int iAlgorithm, Crypto.EncodingType encType)
        {
            string sHashString = "";
            byte[] bytHash = null;
            // Only Unicode and Ascii produce bytes to hash; for any other encoding type bytHash
            // stays null.
            if (encType == Crypto.EncodingType.Unicode)
            {
                UnicodeEncoding ueIgo = new UnicodeEncoding();
                bytHash = ueIgo.GetBytes(strInput);
            }
            else if (encType == Crypto.EncodingType.Ascii)
            {
                bytHash = Encoding.ASCII.GetBytes(strInput);
            }
            if (iAlgorithm == 0)
            {
                SHA1CryptoServiceProvider sha1Crypt = new SHA1CryptoServiceProvider();
                byte[] bytHashSHA1 = sha1Crypt.ComputeHash(bytHash);
                for (int ii = 0; ii < bytHashSHA1.Length; ii++)
                {
                    // SHA-1 gives 20 bytes, so 40 hex chars; MD5 gives 16 bytes, so 32.
                    sHashString += Convert.ToString(bytHashSHA1[ii], 16).PadLeft(2, '0');
                }
            }
            else if (iAlgorithm == 1)
            {
                MD5CryptoServiceProvider md5Crypt = new MD5CryptoServiceProvider();
                byte[] bytHashMD5 = md5Crypt.ComputeHash(bytHash);
                for (int ii = 0; ii < bytHashMD5.Length; ii++)
                {
                    sHashString += Convert.ToString(bytHashMD5[ii], 16).PadLeft(2, '0');
                }
            }

            // Neither 40- nor 32-char results are changed by the padding; an algorithm other than
            // 0 or 1 leaves the string empty, so the result is 32 '0' chars.
            return sHashString.PadLeft(32, '0');
        }

        /// <summary>
        /// 指定されたハッシュ文字列を16文字に圧縮する。
        /// </summary>
        /// <param name="strCryptHashInput">16文字に圧縮するハッシュ文字列</param>
        /// <returns></returns>
        public string StringSize16(string strCryptHashInput)
        {
            String sRtnString = "";
            int iStrSkip = 0;
            // Each listed length divided by its step gives 16 (160/10, 128/8, 80/5, 64/4),
            // matching the hex lengths CryptHash produces for a SHA-1 or MD5 hex hash encrypted as
            // UTF-16 (80 or 64 bytes) or as one byte per char (40 or 32 bytes).
            switch (strCryptHashInput.Length)
            {
                case 160: //ハッシュコードがSHA-1の場合
                    iStrSkip = 10;
                    break;
                case 128: //MD5の場合
                    iStrSkip = 8;
                    break;
                case 80: //ハッシュコードがSHA-1で入力値がデフォルト文字コードの場合
                    iStrSkip = 5;
                    break;
                case 64: //MD5で入力値がデフォルト文字コードの場合
                    iStrSkip = 4;
                    break;
                default:
                    iStrSkip = 0;
                    break;
            }

            // Keeps every iStrSkip-th char starting at index 0, so a 160-char string keeps indexes
            // 0, 10, ..., 150.
            for (int ii = 0; ii < strCryptHashInput.Length; ii = ii + iStrSkip)
            {
                sRtnString = sRtnString + strCryptHashInput[ii].ToString();
            }

            return sRtnString;
        }

        /// <summary>
        /// 入力バイト配列のハッシュ値文字列（SHA-1またはMD5）を求めます。
        /// </summary>
        /// <param name="bytInput">入力バイト配列</param>
        /// <param name="iAlgorithm">使用するハッシュアルゴリズム（0:SHA-1、1:MD5）</param>
        /// <returns></returns>
        public string HashByte(Byte[] bytInput, int iAlgorithm)
        {
            Byte[] bytHashValue = null;
            string sHashString = "";
            if (iAlgorithm == 0)
            {
                SHA1CryptoServiceProvider sha1Crypt = new SHA1CryptoServiceProvider();
                bytHashValue = sha1Crypt.ComputeHash(bytInput);
            }
            else if (iAlgorithm == 1)
            {
                MD5CryptoServiceProvider md5Crypt = new MD5CryptoServiceProvider();
                bytHashValue = md5Crypt.ComputeHash(bytInput);
            }
            // bytHashValue is only set for algorithm 0 or 1.
            for (int ii = 0; ii < bytHashValue.Length; ii++)
            {
                // Same two-lowercase-digits-per-byte format and 32-char left padding as
                // HashString.
                sHashString = sHashString + Convert.ToString(bytHashValue[ii], 16).PadLeft(2, '0');
            }

            return sHashString.PadLeft(32, '0');
        }

        /// <summary>
        /// 入力バイト配列のハッシュ値バイト配列（SHA-1またはMD5）を求めます。
        /// </summary>
        /// <param name="bytHash">入力バイト配列</param>
        /// <param name="iAlgorithm">使用するハッシュアルゴリズム(0:SHA-1、1:MD5)</param>
        /// <returns></returns>
        public byte[] BytesToHashBytes(Byte[] bytHash, int iAlgorithm)
        {
            Byte[] bytHashValue = null;
            if (iAlgorithm == 0)
            {
                SHA1CryptoServiceProvider sha1Crypt = new SHA1CryptoServiceProvider();
                bytHashValue = sha1Crypt.ComputeHash(bytHash);
            }
            else if (iAlgorithm == 1)
            {
                MD5CryptoServiceProvider md5Crypt = new MD5CryptoServiceProvider();
                bytHashValue = md5Crypt.ComputeHash(bytHash);
            }

            // Raw digest: 20 bytes for SHA-1, 16 for MD5, null for any other algorithm value.
            return bytHashValue;

        }

        /// <summary>
        /// 入力文字列のハッシュ値バイト配列（SHA-1またはMD5）を求めます。
        /// </summary>
        /// <param name="sInputString">入力文字列</param>
        /// <param name="iAlgorithm">使用するハッシュアルゴリズム（0:SHA-1、1:MD5）</param>
        /// <param name="encType">文字コード方式</param>
        /// <returns></returns>
        public byte[] StringToHashBytes(string sInputString, int iAlgorithm, Crypto.EncodingType encType)
        {
            byte[] bytHashValue = null;
            byte[] bytStrInput = null;
            if (encType == Crypto.EncodingType.Unicode)
            {
                bytStrInput = Encoding.Unicode.GetBytes(sInputString);
            }
            else if (encType == Crypto.EncodingType.Ascii)
            {
                bytStrInput = Encoding.ASCII.GetBytes(sInputString);
            }
            // This array is returned only when iAlgorithm is neither 0 nor 1; otherwise
            // ComputeHash replaces it with the digest.
            bytHashValue = new Byte[bytStrInput.Length];
            if (iAlgorithm == 0)
            {
                SHA1CryptoServiceProvider sha1Crypt = new SHA1CryptoServiceProvider();
                bytHashValue = sha1Crypt.ComputeHash(bytStrInput);
            }
            else if (iAlgorithm == 1)
            {
                MD5CryptoServiceProvider md5Crypt = new MD5CryptoServiceProvider();
                bytHashValue = md5Crypt.ComputeHash(bytStrInput);
            }

            return bytHashValue;
        }

        /// <summary>
        /// 指定したファイルのハッシュコードを取得します。
        /// </summary>
        /// <param name="strFilepath">ファイルのパス</param>
        /// <param name="iAlgorithm">使用するハッシュアルゴリズム（0:SHA-1、1:MD5）</param>
        /// <returns></returns>
        public string HashFile(string strFilepath, int iAlgorithm)
        {
            FileStream fst = new FileStream(strFilepath, FileMode.Open, FileAccess.Read);
            byte[] bytInput = new Byte[fst.Length];
            // The whole file is read into memory in one call; Convert.ToInt32 throws
            // OverflowException for a length above Int32.MaxValue.
            fst.Read(bytInput, 0, Convert.ToInt32(fst.Length.ToString()));

            // Hashing happens before the stream is closed, but the bytes are already in memory, so
            // the order does not affect the result.
            string strRtnHash = this.HashByte(bytInput, iAlgorithm);

            fst.Close();

            return strRtnHash;
        }

        /// <summary>
        /// 指定したファイルのハッシュコードバイト配列を取得します。
        /// </summary>
        /// <param name="strFilepath">ファイルのパス</param>
        /// <param name="iAlgorithm">使用するハッシュアルゴリズム（0:SHA-1、1:MD5）</param>
        /// <returns></returns>
        public Byte[] FileToHashBytes(string strFilepath, int iAlgorithm)
        {
            FileStream fst = new FileStream(strFilepath, FileMode.Open, FileAccess.Read);
            byte[] bytInput = new Byte[fst.Length];
            fst.Read(bytInput, 0, Convert.ToInt32(fst.Length.ToString()));

            // Returns the raw digest of the whole file content.
            Byte[] bytHashValue = this.BytesToHashBytes(bytInput, iAlgorithm);
            fst.Close();

            return bytHashValue;
        }

        /// <summary>
        /// AESにより暗号化されたハッシュ文字列を求める
        /// </summary>
        /// <param name="strHashString">暗号化対象文字列</param>
        /// <param name="keysize">暗号化キー長</param>
        /// <param name="key">暗号化キー</param>
        /// <returns></returns>
        public string CryptHash(string strHashString, Aes.KeySize keysize, byte[] key)
        {
            // Encrypts the hash text as UTF-16.
            return this.CryptHash(strHashString, keysize, key, Crypto.EncodingType.Unicode);
        }

        /// <summary>
        /// AESにより暗号化されたハッシュ文字列を求める
        /// </summary>
        /// <param name="strHashString">暗号化対象文字列</param>
        /// <param name="keysize">暗号化キー長</param>
        /// <param name="key">暗号化キー</param>
        /// <param name="encType">文字コード方式</param>
        /// <returns></returns>
        public string CryptHash(string strHashString, Aes.KeySize keysize, byte[] key, Crypto.EncodingType encType)
        {
            int iInputStrLength = 0;
            string sRtnHashString = "";
            byte[] bytKey = key;
            if (encType == Crypto.EncodingType.Unicode)
            {
                // UTF-16 byte count: a 40-char SHA-1 hex string gives 80 bytes, a 32-char MD5
                // string gives 64, both already whole blocks.
                iInputStrLength = strHashString.Length * 2;
            }
            else if (encType == Crypto.EncodingType.Ascii)
            {
                iInputStrLength = Encoding.ASCII.GetBytes(strHashString).Length;
            }
            // CryptString replaces this array with its own padded output.
            Byte[] bytRtnHashValue = new Byte[iInputStrLength];
            //Aesオブジェクト生成
            Crypto cryptObj = new Crypto(keysize, bytKey);
            if (encType == Crypto.EncodingType.Unicode)
            {
                //暗号化
                cryptObj.CryptString(strHashString, ref bytRtnHashValue);
            }
            else if (encType == Crypto.EncodingType.Ascii)
            {
                cryptObj.CryptString(strHashString, ref bytRtnHashValue, Crypto.EncodingType.Ascii);
            }

            // Only the first iInputStrLength ciphertext bytes are hex-encoded, so for the Unicode
            // path 80 bytes give a 160-char result.
            for (int ii = 0; ii < iInputStrLength; ii++)
            {
                sRtnHashString = sRtnHashString + Convert.ToString(bytRtnHashValue[ii], 16).PadLeft(2, '0').TrimEnd('\0');
            }

            return sRtnHashString;
        }

        /// <summary>
        /// AESにより暗号化されたハッシュバイト配列から、ハッシュ文字列を求める
        /// </summary>
        /// <param name="bytHashBytes">暗号化対象ハッシュバイト配列</param>
        /// <param name="keysize">暗号化キー長</param>
        /// <param name="key">暗号化キー</param>
        /// <param name="encType">文字コード方式</param>
        /// <returns></returns>
        public string CryptHash(byte[] bytHashBytes, Aes.KeySize keysize, byte[] key, Crypto.EncodingType encType)
        {
            string sRtnHash = "";
            Byte[] bytRtnHashValue;
            byte[] bytKey = key;

            // Replaced inside CryptDecryptByte by an array rounded up to whole 16-byte blocks.
            bytRtnHashValue = new Byte[bytHashBytes.Length];
            //Aesオブジェクト生成
            Crypto cryptObj = new Crypto(keysize, bytKey);
            //暗号化
            cryptObj.CryptDecryptByte(bytHashBytes, ref bytRtnHashValue, Crypto.CryptType.crypt);

            for (int ii = 0; ii < bytRtnHashValue.Length; ii++)
            {
                // Every output byte is hex-encoded, padding included: 64 chars for SHA-1, 32 for
                // MD5.
                sRtnHash = sRtnHash + Convert.ToString(bytRtnHashValue[ii], 16).PadLeft(2, '0');
            }

            return sRtnHash;
        }

        /// <summary>
        /// 指定した文字列のハッシュ値を求め、その結果を暗号化して16文字のハッシュ文字列を返す。
        /// </summary>
        /// <param name="strInputText">大文字のハッシュコード文字列</param>
        /// <param name="iAlgorithm">使用するハッシュアルゴリズム(0:SHA-1、1:MD5)</param>
        /// <param name="keysize">暗号化キー長</param>
        /// <param name="key">暗号化キー</param>
        /// <returns></returns>
        public string CryptHashComplete(string strInputText, int iAlgorithm, Aes.KeySize keysize, byte[] key)
        {
            return this.CryptHashComplete(strInputText, iAlgorithm, keysize, key, Crypto.EncodingType.Unicode);
        }

        /// <summary>
        /// 指定した文字列のハッシュ値を求め、その結果を暗号化して16文字のハッシュ文字列を返す。
        /// </summary>
        /// <param name="strInputText">大文字のハッシュコード文字列</param>
        /// <param name="iAlgorithm">使用するハッシュアルゴリズム(0:SHA-1、1:MD5)</param>
        /// <param name="keysize">暗号化キー長</param>
        /// <param name="key">暗号化キー</param>
        /// <param name="encType">文字コード方式</param>
        /// <returns></returns>
        public string CryptHashComplete(string strInputText, int iAlgorithm, Aes.KeySize keysize, byte[] key, Crypto.EncodingType encType)
        {
            Byte[] bytCryptHashValue;
            string sHashString = "";
            string sCryptHashString = "";
            if (encType == Crypto.EncodingType.Unicode)
            {
                // HashString is called with its UTF-16 default, giving 40 or 32 hex chars.
                sHashString = this.HashString(strInputText, iAlgorithm);
                sCryptHashString = this.CryptHash(sHashString, keysize, key);
                // The encrypted text is 160 or 128 hex chars, sampled down to 16.
                sCryptHashString = this.StringSize16(sCryptHashString);
            }
            else if (encType == Crypto.EncodingType.Ascii)
            {
                bytCryptHashValue = this.StringToHashBytes(strInputText, iAlgorithm, encType);
                // The raw digest is encrypted and its full hex kept, 64 chars for SHA-1 or 32 for
                // MD5, without sampling.
                sCryptHashString = CryptHash(bytCryptHashValue, keysize, key, encType);
            }
            // Upper-cases the lowercase hex; an encoding type other than Unicode or Ascii returns
            // an empty string.
            return sCryptHashString.ToUpper();
        }

        /// <summary>
        /// 指定したファイルのハッシュ値を求め、その値を暗号化する。
        /// </summary>
        /// <param name="strFilepath">ファイルのパス</param>
        /// <param name="iAlgorithm">ハッシュアルゴリズム(0：SHA1、1:MD5)</param>
        /// <param name="keysize">暗号化キー長</param>
        /// <param name="key">暗号化キー(16・24・32)</param>
        /// <returns></returns>
        public bool CryptFileHash(string strFilepath, int iAlgorithm, Aes.KeySize keysize, byte[] key, ref string sReturnCryptHashString)
        {
            bool bProcess = true;

            try
            {
                //ファイルのHash値を取得する
                Byte[] bytHashValue = FileToHashBytes(strFilepath, iAlgorithm);
                //暗号化し、Hash結果に返す
                sReturnCryptHashString = this.CryptHash(bytHashValue, keysize, key, Crypto.EncodingType.Ascii);

            }
            catch (Exception)
            {
                // Any failure, such as a missing file, returns false and leaves
                // sReturnCryptHashString as the caller passed it.
                bProcess = false;
            }

            return bProcess;
        }
    }
}
