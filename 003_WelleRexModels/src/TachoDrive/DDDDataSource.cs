namespace WelleRex.Models.TachoDrive
{
    /// <summary>
    /// Source of a DDD download; the tags of its TREP blocks are compared with ArrayCompare.
    /// </summary>
    public class DDDDataSource
    {
        /// <summary>
        /// True when both arrays hold the same bytes, so a tag 0x76 0x01 matches only
        /// { 0x76, 0x01 }. Arrays of different length never match.
        /// </summary>
        public static bool ArrayCompare(byte[] a, byte[] b)
        {
            if (a.Length != b.Length)
            {
                return false;
            }

            for (int i = 0; i < a.Length; i++)
            {
                if (a[i] != b[i])
                {
                    return false;
                }
            }

            return true;
        }
    }
}
