using System;
using System.Text;

namespace XamExCommon.Data
{
    /// <summary>
    /// Turns keys into file names and back (Base64 with '-' and '_' in place of '+' and '/'),
    /// and text into UTF-8 bytes and back.
    /// </summary>
    public static class StringExtensions
    {
        public static string StringToPathSafeBase64String(this string text)
        {
            return Convert.ToBase64String(text.ConvertToByteArray()).Replace('+', '-').Replace('/', '_');
        }

        public static string Base64PathSafeStringToString(this string pathSafeBase64)
        {
            return Convert.FromBase64String(pathSafeBase64.Replace('-', '+').Replace('_', '/')).ConvertToString();
        }

        public static byte[] ConvertToByteArray(this string text)
        {
            return Encoding.UTF8.GetBytes(text);
        }

        public static string ConvertToString(this byte[] bytes)
        {
            return Encoding.UTF8.GetString(bytes);
        }
    }
}
