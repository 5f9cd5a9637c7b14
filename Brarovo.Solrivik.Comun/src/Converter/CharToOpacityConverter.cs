/*
 * Converter that gives an opacity of 1 for a visible character and 0 for a blank one.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Converter
{
    public class CharToOpacityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            if (value is char)
            {
                // Example: 'A' gives 1, while a space or tab gives 0; the result is a boxed int.
                return string.IsNullOrWhiteSpace(((char)value).ToString()) ? 0 : 1;
            }
            else
            {
                // Null or any non-char value is hidden.
                return 0;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
