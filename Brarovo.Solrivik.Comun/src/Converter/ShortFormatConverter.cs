/*
 * Turns a number, or text that parses as one in the binding's culture, into a short count with at
 * most one decimal.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Converter
{
    /// <summary>
    /// Shortens a count: 950 stays "950", 1500 becomes "1.5K" and 2300000 "2.3M".
    /// </summary>
    public class ShortFormatConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null and values that do not parse are returned unchanged.
            if (value == null || !double.TryParse(value.ToString(), NumberStyles.Any, culture, out double number))
            {
                return value;
            }

            // Millions are checked first, so 2300000 gives "2.3M" rather than "2300K". The sign is
            // ignored for the test, so -1500 gives "-1.5K".
            if (Math.Abs(number) >= 1000000)
            {
                return (number / 1000000).ToString("0.#", culture) + "M";
            }

            if (Math.Abs(number) >= 1000)
            {
                return (number / 1000).ToString("0.#", culture) + "K";
            }

            // Below 1000 the number is rounded to a whole one, so 12.6 gives "13".
            return number.ToString("0", culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
