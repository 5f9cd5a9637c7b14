using System;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Comun.Utils.Extensions
{
    /// <summary>
    /// Dates written for the user, in the app's current culture.
    /// </summary>
    public static class DateTimeExtensions
    {
        /// <summary>
        /// Day, month and year joined by the separator ("12/03/2021"); empty for no date.
        /// </summary>
        public static string GetDateTimeString(this DateTime? date, string separator = "/")
        {
            return date.HasValue ? date.Value.GetDateTimeString(separator) : string.Empty;
        }

        public static string GetDateTimeString(this DateTime date, string separator = "/")
        {
            return date.ToString("dd" + separator + "MM" + separator + "yyyy", LocalizeService.GetCurrentCultureInfo());
        }

        /// <summary>
        /// Day, month written out, year: "12 March 2021".
        /// </summary>
        public static string GetDateTimeMonthString(this DateTime date)
        {
            return date.ToString("d MMMM yyyy", LocalizeService.GetCurrentCultureInfo());
        }

        /// <summary>
        /// Month name, day, comma, year: "March 12, 2021"; empty for no date.
        /// </summary>
        public static string ToNameMonthDayNumberCommaYear(this DateTime? date)
        {
            return date.HasValue ? date.Value.ToString("MMMM d, yyyy", LocalizeService.GetCurrentCultureInfo()) : string.Empty;
        }

        /// <summary>
        /// The date badge of an event: "FRI. 12" on one line and "MAR" on the next.
        /// </summary>
        public static string ToAbbreviatedUpperDayPointDayNumberLineBreakAbbreviatedMonth(this DateTime date)
        {
            var culture = LocalizeService.GetCurrentCultureInfo();
            return (date.ToString("ddd", culture) + ". " + date.Day + "\n" + date.ToString("MMM", culture)).ToUpper(culture);
        }
    }
}
