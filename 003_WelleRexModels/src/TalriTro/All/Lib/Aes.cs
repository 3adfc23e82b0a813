/*
 * Encrypts and decrypts single 16-byte blocks with the platform AES in ECB mode without padding.
 * The constructor sizes the key, then creates one encryptor and one decryptor. Cipher and
 * InvCipher reuse these for every block, so equal input blocks always give equal output blocks.
 */
using System;
using System.Security.Cryptography;

namespace TalriTro.All.Lib
{
    /// <summary>
    /// AESによる16バイトブロック単位の暗号化・復号化（ECB、パディングなし）。
    /// </summary>
    public class Aes
    {
        /// <summary>
        /// 鍵長
        /// </summary>
        public enum KeySize { Bits128, Bits192, Bits256 };

        private readonly ICryptoTransform encryptor;
        private readonly ICryptoTransform decryptor;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Aes(KeySize keySize, byte[] keyBytes)
        {
            // Bits192 gives 24. A 20-byte keyBytes fills bytes 0–19 and leaves 20–23 as zero,
            // while a 40-byte one is cut to its first 24 bytes.
            int keyLength = keySize == KeySize.Bits128 ? 16 : keySize == KeySize.Bits192 ? 24 : 32;
            byte[] key = new byte[keyLength];
            Array.Copy(keyBytes, key, Math.Min(keyLength, keyBytes.Length));

            using (System.Security.Cryptography.Aes aes = System.Security.Cryptography.Aes.Create())
            {
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.None;
                aes.Key = key;
                encryptor = aes.CreateEncryptor();
                decryptor = aes.CreateDecryptor();
            }
        }

        /// <summary>
        /// 1ブロック（16バイト）を暗号化する
        /// </summary>
        public void Cipher(byte[] input, byte[] output)
        {
            // Reads only input[0..15] and writes output[0..15], so both arrays need at least 16
            // bytes.
            encryptor.TransformBlock(input, 0, 16, output, 0);
        }

        /// <summary>
        /// 1ブロック（16バイト）を復号化する
        /// </summary>
        public void InvCipher(byte[] input, byte[] output)
        {
            decryptor.TransformBlock(input, 0, 16, output, 0);
        }
    }
}
