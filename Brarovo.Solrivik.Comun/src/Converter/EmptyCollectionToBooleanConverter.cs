using System;
using System.Collections;
using System.Globalization;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Converter
{
    /// <summary>
    /// True when the collection is null or has no items. A parameter of true turns the answer
    /// round, so the result is true when the collection has items.
    /// </summary>
    public class EmptyCollectionToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool isEmpty = !(value is IEnumerable collection) || !collection.GetEnumerator().MoveNext();
            bool inverse = parameter != null && bool.TryParse(parameter.ToString(), out bool result) && result;
            return isEmpty != inverse;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
