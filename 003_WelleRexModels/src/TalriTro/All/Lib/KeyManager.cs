/*
 * Turns a key string into a 32-byte AES-256 key by encoding it with Encoding.Default, then
 * truncating or zero-padding the result. IniReader passes in the concatenation of ident and
 * version.
 */
using System;
using System.Text;

namespace TalriTro.All.Lib
{
    /// <summary>
    /// 暗号鍵を準備する。
    /// </summary>
    public class KeyManager
    {
        /// <summary>
        /// 鍵文字列から AES-256 用の32バイト鍵を作成する（32バイトを超える部分は切り捨て、不足分は0で埋める）。
        /// </summary>
        /// <param name="cryptoKey">鍵文字列</param>
        /// <param name="cryptoKey32">32バイト鍵</param>
        public void PrepareCryptoKey32(string cryptoKey, ref byte[] cryptoKey32)
        {
            if (cryptoKey == null)
            {
                throw new ArgumentNullException("cryptoKey");
            }

            byte[] keyBytes = Encoding.Default.GetBytes(cryptoKey);
            cryptoKey32 = new byte[32];
            // For "abc", bytes 0–2 are set and the other 29 stay zero. Any array passed in through
            // the ref parameter is replaced by a new one.
            Array.Copy(keyBytes, cryptoKey32, Math.Min(keyBytes.Length, cryptoKey32.Length));
        }
    }
}
