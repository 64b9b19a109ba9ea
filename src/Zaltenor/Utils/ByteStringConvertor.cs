/*
 * Converts between strings and bytes as UTF-8, and between bytes and Base64 text.
 */
using System;
using System.Text;

namespace Zaltenor.Utils
{
    public static class ByteStringConvertor
    {
        public static byte[] ToByteArray(string textdata)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            return encoding.GetBytes(textdata);
        }

        public static string ToString(byte[] data)
        {
            // Decodes the whole array; null data throws on data.Length.
            return ToString(data, data.Length);
        }

        public static string ToString(byte[] data, int dataLength)
        {
            // A default UTF8Encoding replaces invalid byte sequences with U+FFFD instead of
            // throwing.
            UTF8Encoding encoding = new UTF8Encoding();
            return encoding.GetString(data, 0, dataLength);
        }


        public static string ToBase64(byte[] data)
        {
            return Convert.ToBase64String(data);
        }

        public static byte[] FromBase64(string base64string)
        {
            return Convert.FromBase64String(base64string);
        }
    }
}
