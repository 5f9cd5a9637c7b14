/*
 * Helpers for the push client: choosing the base address for an environment, rejecting required
 * values that are null or empty, and turning an iOS device token written in hex into Base64.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarroRia.Plugin.PushNotification
{
    internal static class Utils
    {
        /// <summary>
        /// Maps an environment to the service's base address. The first three values include an
        /// explicit port. An enum value with no case leaves baseAddress empty, and new Uri then throws
        /// UriFormatException.
        /// </summary>
        internal static Uri GetBaseAddress(EnvironmentOfWork env)
        {
            string baseAddress = string.Empty;
            switch (env)
            {
                case EnvironmentOfWork.DES:
                    baseAddress = "https://push-des.internal.example:22195";
                    break;
                case EnvironmentOfWork.PRE:
                    baseAddress = "https://push-pre.internal.example:22195";
                    break;
                case EnvironmentOfWork.PRO:
                    baseAddress = "https://push-pro.internal.example:22195";
                    break;
                case EnvironmentOfWork.PREX:
                    baseAddress = "https://push-pre.example";
                    break;
                case EnvironmentOfWork.PROX:
                    baseAddress = "https://push.example";
                    break;
            }

            return new Uri($"{baseAddress}");
        }

        public static void ValidateNull(Dictionary<string, string> param)
        {
            // Stops at the first entry whose value is null or empty and throws
            // ArgumentNullException naming its key; an empty dictionary passes.
            foreach (var item in param)
            {
                if (string.IsNullOrEmpty(item.Value))
                {
                    throw new ArgumentNullException("Value param [" + item.Key + "] is null");
                }
            }
        }

        /// <summary>
        /// Reads the string two hex digits at a time, so "0aff" gives bytes 10 and 255; an odd
        /// length makes the last Substring throw, and a pair that is not hex makes Convert.ToByte
        /// throw FormatException.
        /// </summary>
        private static byte[] StringToByteArray(string hex)
            => Enumerable.Range(0, hex.Length)
                .Where(x => x % 2 == 0)
                .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                .ToArray();

        /// <summary>
        /// Example: "0aff" becomes bytes 10 and 255, which encode as "Cv8=".
        /// </summary>
        public static string FixIosToken(string value)
            => Convert.ToBase64String(StringToByteArray(value));
    }
}
