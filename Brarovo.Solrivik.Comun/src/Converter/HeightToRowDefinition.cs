/*
 * Turns a bound height into a Grid row size: a positive number becomes an absolute GridLength and
 * anything else becomes Auto. Conversion back is not supported.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Converter { 

    public class HeightToRowDefinition : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Parses with the current thread culture, not the culture argument, so null, "abc",
            // "0" or "-5" all fall through to Auto.
            if (Double.TryParse(value?.ToString(), out double height) && height > 0)
            {
                return new GridLength(height);
            }
            return new GridLength(1, GridUnitType.Auto);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
