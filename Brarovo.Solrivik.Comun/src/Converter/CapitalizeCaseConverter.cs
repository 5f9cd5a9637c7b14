/*
 * One-way value converter that returns text passed through FirstCharToUpper.
 */
using System;
using System.Globalization;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Converter
{
    public class CapitalizeCaseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-null converter parameter takes precedence, so the bound value is ignored
            // whenever one is given.
            if (parameter != null)
            {
                return parameter.ToString().FirstCharToUpper();
            }

            if (value == null)
            {
                // A null value is passed through as null rather than as an empty string.
                return value;
            }

            return value.ToString().FirstCharToUpper();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
