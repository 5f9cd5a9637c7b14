/*
 * Static helpers that map an EnvironmentOfWork value to its server base Uri, reject null or empty
 * entries in a parameter dictionary, and turn a hex string token into Base64 through FixIosToken.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PushManager
{
    internal static class Utils
    {
        internal static Uri GetBaseAddress(EnvironmentOfWork env)
        {
            // A value outside the five cases leaves this empty, and the Uri constructor then
            // throws UriFormatException.
            string baseAddress = string.Empty;
            switch (env)
            {
                case EnvironmentOfWork.DES:
                    baseAddress = "https://push-dev.corp.example:22195"; //TEST
                    break;
                case EnvironmentOfWork.PRE:
                    baseAddress = "https://push-pre.corp.example:22195";
                    break;
                case EnvironmentOfWork.PRO:
                    baseAddress = "https://push-pro.corp.example:22195";
                    break;
                case EnvironmentOfWork.PREX:
                    baseAddress = "https://push-pre.public.example";
                    break;
                case EnvironmentOfWork.PROX:
                    baseAddress = "https://push.public.example";
                    break;
            }
            return new Uri(string.Format("{0}", baseAddress));
        }

        /// <summary>
        /// Throws on the first null or empty value. The formatted text goes to
        /// ArgumentNullException's single-string constructor, which takes it as paramName.
        /// </summary>
        internal static void ValidateNull(Dictionary<string, string> param)
        {
            foreach (var p in param)
            {
                if (String.IsNullOrEmpty(p.Value))
                {
                    throw new ArgumentNullException(String.Format("Value param [{0}] is null", p.Key));
                }
            }
        }

        /// <summary>
        /// Reads two hex digits per byte, upper or lower case, so 0aff gives {0x0A, 0xFF}. An odd
        /// length makes the last Substring throw, and a non-hex digit throws FormatException.
        /// </summary>
        private static byte[] StringToByteArray(string hex)
        {
            return Enumerable.Range(0, hex.Length)
                             .Where(x => x % 2 == 0)
                             .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                             .ToArray();
        }

        /// <summary>
        /// For example, 0aff becomes the bytes 0x0A 0xFF and then the Base64 string Cv8=.
        /// </summary>
        public static string FixIosToken(string value)
        {
            return Convert.ToBase64String(StringToByteArray(value));
        }
    }
}
