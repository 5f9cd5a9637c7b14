using System;
using System.Globalization;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Converter
{
    /// <summary>
    /// Upper-cases a text. A non-null parameter takes precedence over the bound value, so a
    /// translated text passed as ConverterParameter is shown in capitals.
    /// </summary>
    public class UpperCaseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter != null)
            {
                return parameter.ToString().ToUpper();
            }

            // Null passes through unchanged instead of becoming an empty string.
            return value?.ToString().ToUpper();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
