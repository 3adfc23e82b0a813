/*
 * Encrypts and decrypts strings, byte arrays and files in 16-byte blocks through one Aes instance
 * created in the constructor, whose Cipher and InvCipher calls do the per-block transform. String
 * encryption turns text into block-sized byte chunks according to EncodingType, zero-pads the last
 * chunk and passes each block to Cipher. Byte and file work all goes through CryptDecryptByte,
 * which rounds data up to whole blocks. Decryption strips the zero padding again with HasBytes or
 * a trailing '\0' trim, so plaintext that itself ends in zero bytes loses them. Files move in
 * 160-byte chunks, ten blocks at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace TalriTro.All.Lib
{
    /// <summary>
    /// AESによる暗号化・復号化の機能を提供する。
    /// </summary>
    public class Crypto
    {
        /// <summary>
        /// Built once in the constructor and shared by every encrypt and decrypt call on this
        /// object.
        /// </summary>
        private Aes aes;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Crypto(Aes.KeySize keyLength, byte[] key)
        {
            Aes.KeySize keysize = keyLength;
            // Key size and key are handed straight to Aes; nothing here checks that the key length
            // matches the size.
            aes = new Aes(keysize, key);
        }

        /// <summary>
        /// 文字列を暗号化する
        /// </summary>
        /// <param name="strInput">暗号化対象文字列</param>
        /// <param name="bytCiphenOutput">暗号化文字列</param>
        public int CryptString(string strInput, ref byte[] bytCiphenOutput)
        {
            // Defaults to UTF-16 encoding; the returned value is the ciphertext length in bytes,
            // not a block count.
            int itmpBlocks = CryptString(strInput, ref bytCiphenOutput, EncodingType.Unicode);

            return itmpBlocks;
        }

        /// <summary>
        /// 文字列を暗号化する
        /// </summary>
        /// <param name="strInput">暗号化対象文字列</param>
        /// <param name="bytCiphenOutput">暗号化文字列</param>
        public int CryptString(string strInput, ref byte[] bytCiphenOutput, EncodingType encType)
        {
            // Defaults to trimming whitespace before encryption, so leading and trailing spaces do
            // not survive a round trip.
            int itmpBlocks = CryptString(strInput, ref bytCiphenOutput, encType, true);
            return itmpBlocks;
        }

        /// <summary>
        /// 文字列を暗号化する
        /// </summary>
        /// <param name="strInput">暗号化対象文字列</param>
        /// <param name="bytCiphenOutput">暗号化文字列</param>
        /// <param name="bTrim">暗号化前の文字列トリム有無</param>
        public int CryptString(string strInput, ref byte[] bytCiphenOutput, EncodingType encType, bool bTrim)
        {
            // State用のByte配列を16byte領域確保
            byte[] bytInput = new byte[16];
            byte[] bytResult = new byte[16];
            string sBuf = "";

            int iLoop, iTCount, iItemSize;
            int iOneBlockStrLength = 0;
            int iStrlength = 0;

            // Trimming happens before the length is measured, so a string of only spaces yields an
            // empty output array and a return of 0.
            if (bTrim)
            {
                strInput = strInput.Trim();
            }

            //エンコーディング方式ごとの初期設定
            if (encType == EncodingType.Unicode)
            {
                // UTF-16 uses 2 bytes per char, so 8 chars fill one 16-byte block; "abc" gives 6
                // bytes, rounded up to one block.
                iOneBlockStrLength = 8;
                iStrlength = strInput.Length * 2;
            }
            else if (encType == EncodingType.Default)
            {
                // One byte per char, so 16 chars fill a block.
                iOneBlockStrLength = 16;
                iStrlength = strInput.Length;
            }
            else if (encType == EncodingType.Ascii)
            {
                // Ascii input is read as hex digits, two per byte, so 32 digits fill a block and
                // the byte count is half the string length.
                iOneBlockStrLength = 32;
                iStrlength = strInput.Length / 2;
            }

            //暗号化ブロック数を見積もる
            if (iStrlength % 16 == 0)
            {
                iItemSize = iStrlength;
            }
            else
            {
                // Rounds the byte count up to a whole number of 16-byte blocks: 20 bytes gives (20
                // / 16 + 1) * 16 = 32.
                iItemSize = (iStrlength / 16 + 1) * 16;
            }

            // The output is allocated to the rounded size here, so any array the caller passed in
            // is replaced.
            bytCiphenOutput = new byte[iItemSize];

            // For empty input the zero-length array is returned without any call to the cipher.
            if (strInput.Length > 0)
            {
                iTCount = iItemSize / 16; //ブロック数
                //ブロック数分繰り返し
                for (int ii = 0; ii < iTCount; ii++)
                {
                    // Chars left from this block's start, capped to one block's worth so the last
                    // chunk can be shorter.
                    iLoop = strInput.Length - (ii * iOneBlockStrLength);
                    if (iLoop > iOneBlockStrLength)
                    {
                        iLoop = iOneBlockStrLength;
                    }
                    sBuf = strInput.Substring(ii * iOneBlockStrLength, iLoop);
                    //エンコーディング方式ごとの処理
                    if (encType == EncodingType.Unicode)
                    {
                        //配列に分けて取得
                        bytInput = Encoding.Unicode.GetBytes(sBuf.PadRight(iOneBlockStrLength, '\0'));
                    }
                    else if (encType == EncodingType.Default)
                    {
                        Array.Clear(bytInput, 0, bytInput.Length);
                        sBuf = sBuf.PadRight(16, '\0');
                        for (int i = 0; i < sBuf.Length; i++)
                        {
                            // Each char is converted to a single byte; Convert.ToByte throws
                            // OverflowException for a char above 255.
                            bytInput[i] = Convert.ToByte(Convert.ToChar(sBuf.Substring(i, 1)));
                        }
                    }
                    else if (encType == EncodingType.Ascii)
                    {
                        Array.Clear(bytInput, 0, bytInput.Length);
                        // A short last chunk is padded with '0' digits to 16 chars; only the first
                        // 8 bytes are parsed from it and the rest of the block stays zero from the
                        // clear above.
                        sBuf = sBuf.PadRight(16, '0');
                        for (int i = 0; i < sBuf.Length / 2; i++)
                        {
                            bytInput[i] = Convert.ToByte(sBuf.Substring(i * 2, 2), 16);
                        }
                    }

                    // bytResult is reused for every block, so it must be copied to the output at
                    // offset ii * 16 before the next block overwrites it.
                    aes.Cipher(bytInput, bytResult);
                    //暗号化結果格納
                    bytResult.CopyTo(bytCiphenOutput, (ii * 16));

                }
            }

            // Returns the padded ciphertext length, always a multiple of 16.
            return iItemSize;
        }

        /// <summary>
        /// 16進数文字列暗号文を復号化する
        /// </summary>
        /// <param name="sCiphenInput">暗号化文字列</param>
        /// <param name="strInvOutput">復号化済み文字列</param>
        public void DecryptString(string sCiphenInput, ref string strInvOutput, EncodingType encType)
        {
            //入力文字列の16進数文字列からByteに変換
            byte[] bytBuf = new byte[sCiphenInput.Length / 2];
            // Two hex digits make one byte, so "0a1b" becomes {0x0A, 0x1B}; an odd trailing digit
            // is dropped by the integer division.
            for (int ii = 0; ii < sCiphenInput.Length / 2; ii++)
            {
                bytBuf[ii] = Convert.ToByte(sCiphenInput.Substring(ii * 2, 2), 16);
            }

            DecryptString(bytBuf, ref strInvOutput, encType);
        }

        /// <summary>
        /// 暗号化された文字列を復号化する
        /// </summary>
        /// <param name="bytCiphenInput"></param>
        /// <param name="strInvOutput"></param>
        public void DecryptString(byte[] bytCiphenInput, ref string strInvOutput, EncodingType encType)
        {
            //暗号文字配列
            byte[] bytCiphenOutput = null;
            // Decrypts whole blocks; the output holds the zero padding that was added at
            // encryption.
            CryptDecryptByte(bytCiphenInput, ref bytCiphenOutput, CryptType.decrypt);

            if (encType == EncodingType.Ascii)
            {
                for (int ii = 0; ii < bytCiphenOutput.Length; ii++)
                {
                    // Each byte becomes two lowercase hex digits.
                    strInvOutput = strInvOutput + Convert.ToString(bytCiphenOutput[ii], 16).PadLeft(2, '0');
                }
                int iBytesResult = HasBytes(bytCiphenOutput);
                // Starting from an empty string, bytes {0x0A, 0x1B, 0, ..., 0} give "0a1b00..."
                // and HasBytes returns 2, so the string is cut to "0a1b".
                strInvOutput = strInvOutput.Substring(0, iBytesResult * 2);   //有効なバイト分取得
            }
            else if (encType == EncodingType.Default)
            {
                // TrimEnd removes the '\0' chars produced by the zero padding.
                strInvOutput = Encoding.Default.GetString(bytCiphenOutput, 0, bytCiphenOutput.Length).TrimEnd('\0');
            }
            else
            {
                strInvOutput = Encoding.Unicode.GetString(bytCiphenOutput, 0, bytCiphenOutput.Length).TrimEnd('\0');
            }
        }

        /// <summary>
        /// バイト配列を16byteブロック単位で暗号化・復号化する
        /// </summary>
        /// <param name="bytCiphenInput">処理対象のバイト配列</param>
        /// <param name="bytCiphenOutput">処理結果のバイト配列</param>
        /// <param name="cryptType">暗号化・復号化の選択</param>
        public int CryptDecryptByte(byte[] bytCiphenInput, ref byte[] bytCiphenOutput, CryptType cryptType)
        {
            int iLoop, iTCount, iItemSize;
            byte[] bytInput = new byte[16];
            byte[] bytResult = new byte[16];

            if (bytCiphenInput.Length % 16 == 0)
            {
                iItemSize = bytCiphenInput.Length;
            }
            else
            {
                // A partial last block is counted as a full one: 20 input bytes give 32 output
                // bytes, so the output can be longer than the input.
                iItemSize = (bytCiphenInput.Length / 16 + 1) * 16;
            }

            bytCiphenOutput = new byte[iItemSize];

            // Empty input returns a zero-length output and 0; the file loops depend on this to
            // write nothing on their last pass.
            if (bytCiphenInput.Length != 0)
            {
                iTCount = iItemSize / 16;
                for (int ii = 0; ii < iTCount; ii++)
                {
                    //配列に分けて取得
                    iLoop = bytCiphenInput.Length - (ii * 16);
                    // Only the last block can be shorter than 16 bytes; for 20 bytes the second
                    // pass gets iLoop = 4.
                    if (iLoop > 16)  //AES暗号ブロックの最大読み取り長
                    {
                        iLoop = 16;
                    }

                    //16byteあるとは限らない一時書込領域初期化
                    for (int jj = 0; jj < bytInput.Length; jj++)
                    {
                        // bytInput is reused across blocks, so clearing it keeps a short last
                        // block zero-padded instead of holding bytes left from the previous block.
                        bytInput[jj] = 0;
                    }

                    //一時的な書込領域へ書込
                    for (int jj = 0; jj < iLoop; jj++)
                    {
                        int iPoint = jj + (ii * 16);
                        bytInput[jj] = bytCiphenInput[iPoint];
                    }

                    //暗号化・復号化
                    if (cryptType == CryptType.crypt)
                    {
                        aes.Cipher(bytInput, bytResult);
                    }
                    else
                    {
                        aes.InvCipher(bytInput, bytResult);
                    }

                    //結果格納（大きさが16未満の場合も16byte分格納する）
                    if (iLoop < 16)
                    {
                        // The cipher always produces a full block, so all 16 result bytes are
                        // stored even when fewer were read.
                        iLoop = 16;
                    }

                    for (int jj = 0; jj < iLoop; jj++)
                    {
                        int iPoint = jj + (ii * 16);
                        bytCiphenOutput[iPoint] = bytResult[jj];
                    }
                }
            }

            // Returns the padded output length, which is also the length of bytCiphenOutput.
            return iItemSize;

        }

        /// <summary>
        /// Fileを暗号化する
        /// </summary>
        /// <param name="inputFileName">入力Fileのパス</param>
        /// <param name="outputFileName">出力Fileのパス</param>
        public void CryptFile(string inputFileName, string outputFileName)
        {
            FileStream fst = null, wfst = null;
            BinaryWriter bWriter = null;
            BinaryReader bReader = null;
            // 160 bytes is ten cipher blocks per read.
            byte[] rBytes = new byte[160];
            byte[] wBytes = new byte[160];
            Encoding uniEnc = Encoding.Unicode;

            //暗号対象Fileを開く
            fst = File.Open(inputFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            //暗号化結果の出力Fileを作成する
            wfst = new FileStream(outputFileName, FileMode.CreateNew, FileAccess.ReadWrite, FileShare.Write);
            //暗号対象Fileを読み込む
            bReader = new BinaryReader(fst, uniEnc);
            //暗号化結果を書き込む
            bWriter = new BinaryWriter(wfst, uniEnc);

            // After a short last read, CryptDecryptByte pads that chunk to whole blocks, so the
            // encrypted file is always a multiple of 16 bytes long.
            do
            {
                // ReadBytes returns fewer than 160 bytes near the end and an empty array at end of
                // file, which ends the loop.
                rBytes = bReader.ReadBytes(160);
                CryptDecryptByte(rBytes, ref wBytes, CryptType.crypt);
                // On the final empty read the output is zero-length, so nothing extra is written.
                bWriter.Write(wBytes, 0, wBytes.Length);
            } while (rBytes.Length != 0);

            // Closing the writer flushes buffered bytes to the output file before the streams are
            // closed; CreateNew above throws if the output file already exists.
            bWriter.Close();
            bReader.Close();
            fst.Close();
            wfst.Close();
        }

        /// <summary>
        /// Fileを復号化する
        /// </summary>
        /// <param name="inputFileName">入力Fileのパス</param>
        /// <param name="outputFileName">出力Fileのパス</param>
        public void DecryptFile(string inputFileName, string outputFileName)
        {
            FileStream fst = null, wfst = null;
            BinaryWriter bWriter = null;
            BinaryReader bReader = null;
            // Same 160-byte chunk size as CryptFile, so each read holds whole cipher blocks.
            int iCipherBlocksLength = 160;
            int iWritesLength = 0;
            byte[] rBytes = new byte[iCipherBlocksLength];
            byte[] wBytes = new byte[iCipherBlocksLength];
            Encoding uniEnc = Encoding.Unicode;

            //復号対象Fileを開く
            fst = File.Open(inputFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            //復号化結果の出力Fileを作成する
            wfst = new FileStream(outputFileName, FileMode.CreateNew, FileAccess.ReadWrite, FileShare.Write);
            //復号対象Fileを読み込む
            bReader = new BinaryReader(fst, uniEnc);
            //復号化結果を書き込む
            bWriter = new BinaryWriter(wfst, uniEnc);
            // The first chunk is read before the loop so that each pass can look one chunk ahead
            // and know whether it is handling the last one.
            rBytes = bReader.ReadBytes(iCipherBlocksLength);

            do
            {
                CryptDecryptByte(rBytes, ref wBytes, CryptType.decrypt);
                rBytes = bReader.ReadBytes(iCipherBlocksLength);
                // An empty look-ahead read means the chunk just decrypted was the last one, the
                // only one that can carry zero padding.
                if (rBytes.Length == 0)
                {
                    // Trailing zero bytes of the last chunk are dropped, which also drops any zero
                    // bytes that really ended the original file.
                    iWritesLength = HasBytes(wBytes); //有効なバイト分取得
                }
                else
                {
                    iWritesLength = wBytes.Length;
                }

                bWriter.Write(wBytes, 0, iWritesLength);
            } while (rBytes.Length != 0);

            bWriter.Close();
            bReader.Close();
            fst.Close();
            wfst.Close();
        }

        /// <summary>
        /// Byte配列内の有効なByte長さを求める
        /// </summary>
        /// <param name="bytHasBytesInput">Byte配列</param>
        /// <returns>有効Byte長さ</returns>
        public int HasBytes(byte[] bytHasBytesInput)
        {
            int iHasByteLength = 0;

            // Scans backwards from the end for the last non-zero byte.
            for (int iLoop = bytHasBytesInput.Length - 1; iLoop >= 0; iLoop--)
            {
                if (bytHasBytesInput[iLoop] != 0)
                {
                    // For {1, 0, 2, 0, 0} the scan stops at index 2 and returns 3.
                    iHasByteLength = iLoop + 1;
                    break;
                }
            }

            // Returns 0 for an empty array or one that is all zeros.
            return iHasByteLength;
        }

        #region Enum

        #region CryptType(列挙型)
        /// <summary>
        /// 文字列の暗号化・復号化の選択用列挙型
        /// </summary>
        public enum CryptType { crypt, decrypt };
        #endregion

        #region EncodingType(列挙型)
        /// <summary>
        /// 文字列コード形式
        /// </summary>
        public enum EncodingType
        {
            /// <summary>Unicode文字コード</summary>
            Unicode = 1,
            /// <summary>Ascii文字コード</summary>
            Ascii = 2,
            /// <summary>デフォルトエンコード文字コード</summary>
            Default = 3
        };
        #endregion

        #endregion
    }
}
