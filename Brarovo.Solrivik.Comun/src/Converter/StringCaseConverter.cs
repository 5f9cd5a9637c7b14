using System;
using System.Globalization;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Converter
{
    /// <summary>
    /// Changes the case of a text as the parameter says: "c" capitalises its first letter. Any
    /// other parameter leaves the text as it is.
    /// </summary>
    public class StringCaseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value?.ToString();
            if (text == null)
            {
                return null;
            }

            switch (parameter?.ToString())
            {
                case "c":
                    return text.FirstCharToUpper();
                default:
                    return text;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
