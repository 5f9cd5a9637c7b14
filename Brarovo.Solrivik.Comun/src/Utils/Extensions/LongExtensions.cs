/*
 * Formats a long as a compact count for display in the current culture.
 */
using System;
using System.Globalization;

namespace Brarovo.Solrivik.Comun.Utils.Extensions
{
    public static class LongExtensions
    {
        public static string ToShortFormatLong(this long value)
        {
            // 10,000 itself falls through to N0 ("10,000" in en-US); 12,345 gives "12.3k", 999,999
            // rounds to "1,000.0k" and 1,234,567 gives "1.2m".
            if (value > 10000L
                && value < 1000000L)
            {
                return (Math.Round(value / 1000.0, 1).ToString("N1", CultureInfo.CurrentCulture) + "k");
            }
            if (value >= 1000000L)
            {
                return (Math.Round(value / 1000000.0, 1).ToString("N1", CultureInfo.CurrentCulture) + "m");
            }
            return value.ToString("N0", CultureInfo.CurrentCulture);
        }
    }
}
