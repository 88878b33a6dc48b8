/*
 * Converts strings to and from their UTF-8 bytes.
 */
using System.Text;

namespace Evdarel.Utilities
{
    public static class StringExtensions
    {
        public static byte[] ToBytes(this string value) => Encoding.UTF8.GetBytes(value);

        public static string AsUtf8String(this byte[] bytes) => Encoding.UTF8.GetString(bytes);
    }
}
