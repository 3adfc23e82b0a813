namespace TalriTro.All.Lib
{
    /// <summary>
    /// INI（設定ファイル）の署名に使う鍵を作成する。
    /// </summary>
    public class IniReader
    {
        /// <summary>
        /// 識別子とバージョンから署名鍵（32バイト）を作成する。
        /// </summary>
        /// <param name="ident">識別子</param>
        /// <param name="version">バージョン</param>
        public byte[] BuildKey(string ident, string version)
        {
            byte[] key = null;
            new KeyManager().PrepareCryptoKey32(ident + version, ref key);
            return key;
        }
    }
}
