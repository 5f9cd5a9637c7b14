using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Converter
{
    /// <summary>
    /// True when the text looks like an e-mail address (name@domain.tld).
    /// </summary>
    public class EmailValidatorConverter : IValueConverter
    {
        private static readonly Regex EmailRegex = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null gives false; any other value is tested through its ToString.
            return value != null && EmailRegex.IsMatch(value.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
