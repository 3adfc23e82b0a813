/*
 * Converts between strings and UTF-8 bytes with Encoding.UTF8; GetBytes writes no byte-order mark,
 * and GetString replaces invalid byte sequences.
 */
using System.Text;

namespace WelleRex.Models.Export.Office
{
    /// <summary>
    /// UTF-8 conversions for the Serializer.
    /// </summary>
    public static class TypeConvert
    {
        public static string UTF8ByteArrayToString(byte[] characters)
        {
            return Encoding.UTF8.GetString(characters);
        }

        public static byte[] StringToUTF8ByteArray(string xmlString)
        {
            return Encoding.UTF8.GetBytes(xmlString);
        }
    }
}
