using System;
using System.Globalization;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Converter
{
    /// <summary>
    /// Turns an HTML text into a web view source showing it.
    /// </summary>
    public class HtmlSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new HtmlWebViewSource { Html = value?.ToString() };
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
