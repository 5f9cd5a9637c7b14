using System;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Cryptography;
using System.Text;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Utils
{
    /// <summary>
    /// Helpers shared by every part: page size, Unix times (always in milliseconds), elapsed-time
    /// texts, hashes and URL patterns.
    /// </summary>
    public static class GenericUtils
    {
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Items per page from the configuration ("general" section): "pageItemsTablet" on a tablet,
        /// "pageItems" otherwise.
        /// </summary>
        public static int GetPageSize()
        {
            var key = Device.Idiom == TargetIdiom.Tablet
                ? ConfigurationKeys.GENERAL_PAGE_ITEMS_TABLET
                : ConfigurationKeys.GENERAL_PAGE_ITEMS;
            return Convert.ToInt32(ConfigurationFacade.Configuration.General[key]);
        }

        /// <summary>
        /// Replaces each {name} in the pattern with the value of the lambda whose parameter has that
        /// name, e.g. "/items/{idValue}".FormatWith(idValue => 5) gives "/items/5". A null value
        /// gives an empty text.
        /// </summary>
        public static string FormatWith(this string pattern, params Expression<Func<string, object>>[] args)
        {
            var result = new StringBuilder(pattern);
            foreach (var arg in args)
            {
                var name = arg.Parameters[0].Name;
                var value = arg.Compile().Invoke(name);
                result.Replace("{" + name + "}", value?.ToString() ?? string.Empty);
            }

            return result.ToString();
        }

        /// <summary>
        /// SHA-256 of the UTF-8 text as lower-case hexadecimal (64 characters).
        /// </summary>
        public static string HashSHA256(string text)
        {
            using (var sha256 = SHA256.Create())
            {
                var hash = sha256.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty));
                return string.Concat(hash.Select(b => b.ToString("x2")));
            }
        }

        /// <summary>
        /// The current time as Unix milliseconds, in text.
        /// </summary>
        public static string GetTimestampUnix()
        {
            return DateTime.UtcNow.DateTimeToUnixTimestamp().ToString("0");
        }

        /// <summary>
        /// Milliseconds from the Unix epoch to the date. A date without kind is taken as local.
        /// </summary>
        public static long GetDateTimeMiliseconds(DateTime date)
        {
            return (long)date.DateTimeToUnixTimestamp();
        }

        /// <summary>
        /// Unix milliseconds to a local date and time; the inverse of GetDateTimeMiliseconds.
        /// </summary>
        public static DateTime MillisecondsToDateTime(long milliseconds)
        {
            return UnixEpoch.AddMilliseconds(milliseconds).ToLocalTime();
        }

        /// <summary>
        /// Unix milliseconds to a local date and time.
        /// </summary>
        public static DateTime UnixMilisecondsToDateTime(this long milliseconds)
        {
            return MillisecondsToDateTime(milliseconds);
        }

        /// <summary>
        /// Milliseconds from the Unix epoch to the date. A date without kind is taken as local.
        /// </summary>
        public static double DateTimeToUnixTimestamp(this DateTime date)
        {
            return (date.ToUniversalTime() - UnixEpoch).TotalMilliseconds;
        }

        /// <summary>
        /// Unix milliseconds to a UTC date and time.
        /// </summary>
        public static DateTime UnixTimestampToDateTime(this double milliseconds)
        {
            return UnixEpoch.AddMilliseconds(milliseconds);
        }

        /// <summary>
        /// Text for the time gone by since the date ("a moment ago", "5 minutes ago", "3 h" ...).
        /// Standard uses the "relative_date_*_ago" texts (counting days at most), OnlyNumbers the
        /// short "relative_date_*_number_ago" ones (up to months and years).
        /// isUtc says how a date without kind is read.
        /// </summary>
        public static string GetTimeSince(this DateTime date, TimeSinceFormat format = TimeSinceFormat.Standard, bool isUtc = true)
        {
            if (date.Kind == DateTimeKind.Unspecified)
            {
                date = DateTime.SpecifyKind(date, isUtc ? DateTimeKind.Utc : DateTimeKind.Local);
            }

            var elapsed = DateTime.UtcNow - date.ToUniversalTime();
            if (elapsed < TimeSpan.Zero)
            {
                elapsed = TimeSpan.Zero;
            }

            var days = (int)elapsed.TotalDays;
            var hours = (int)elapsed.TotalHours;
            var minutes = (int)elapsed.TotalMinutes;

            if (minutes < 1)
            {
                return TextResources.relative_date_a_bit;
            }

            switch (format)
            {
                case TimeSinceFormat.OnlyNumbers:
                    if (days >= 365)
                    {
                        return string.Format(TextResources.relative_date_year_number_ago, days / 365);
                    }
                    if (days >= 30)
                    {
                        return string.Format(TextResources.relative_date_month_number_ago, days / 30);
                    }
                    if (days >= 1)
                    {
                        return string.Format(TextResources.relative_date_day_number_ago, days);
                    }
                    if (hours >= 1)
                    {
                        return string.Format(TextResources.relative_date_hour_number_ago, hours);
                    }
                    return string.Format(TextResources.relative_date_minute_number_ago, minutes);

                default:
                    if (days >= 1)
                    {
                        return days == 1 ? TextResources.relative_date_day_ago : string.Format(TextResources.relative_date_days_ago, days);
                    }
                    if (hours >= 1)
                    {
                        return hours == 1 ? TextResources.relative_date_hour_ago : string.Format(TextResources.relative_date_hours_ago, hours);
                    }
                    return minutes == 1 ? TextResources.relative_date_minute_ago : string.Format(TextResources.relative_date_minutes_ago, minutes);
            }
        }

        /// <summary>
        /// Whether the number is a mobile one, so it can take WhatsApp: a Spanish number (nine
        /// digits, with or without +34 / 0034) must start with 6 or 7; a number with another
        /// international prefix is taken as mobile.
        /// </summary>
        public static bool IsMobilePhone(string phoneNumber)
        {
            if (string.IsNullOrWhiteSpace(phoneNumber))
            {
                return false;
            }

            var number = new string(phoneNumber.Where(c => char.IsDigit(c) || c == '+').ToArray());
            if (number.StartsWith("+34"))
            {
                number = number.Substring(3);
            }
            else if (number.StartsWith("0034"))
            {
                number = number.Substring(4);
            }
            else if (number.StartsWith("+") || number.StartsWith("00"))
            {
                return number.Length > 8;
            }

            return number.Length == 9 && (number[0] == '6' || number[0] == '7');
        }
    }
}
