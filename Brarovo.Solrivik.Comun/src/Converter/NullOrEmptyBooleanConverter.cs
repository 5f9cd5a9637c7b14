using System;
using System.Globalization;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Converter
{
    /// <summary>
    /// True when the value is null or an empty text. A parameter of true turns the answer round,
    /// so the result is true when the value has something.
    /// </summary>
    public class NullOrEmptyBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool isNullOrEmpty = value == null || (value is string text && string.IsNullOrEmpty(text));
            bool inverse = parameter != null && bool.TryParse(parameter.ToString(), out bool result) && result;
            return isNullOrEmpty != inverse;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
