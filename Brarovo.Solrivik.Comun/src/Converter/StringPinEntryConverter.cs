using System;
using System.Globalization;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Converter
{
    /// <summary>
    /// One box of a PIN entry: the character typed at the box's index (the parameter), or an empty
    /// string while the PIN is shorter.
    /// </summary>
    public class StringPinEntryConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value as string ?? string.Empty;
            var index = int.Parse(parameter.ToString());
            return index < text.Length ? text[index].ToString() : string.Empty;
        }

        /// <summary>
        /// The boxes bind two-way by default (InetPinEntry.Text); a box's digit never goes back to
        /// the PIN.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
