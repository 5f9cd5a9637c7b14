using System;
using System.Globalization;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Converter
{
    /// <summary>
    /// Puts a text on one line: each line break becomes a space.
    /// </summary>
    public class RemoveNewLineConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value?.ToString().Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ');
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
