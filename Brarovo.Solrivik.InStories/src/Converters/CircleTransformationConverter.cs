/*
 * Value converter that returns a single FFImageLoading circle transformation for bound bool
 * values. ConvertBack is not supported.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Converters
{
    public class CircleTransformationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any bool, true or false, gives the circle list. Every other value, null included,
            // gives null and so no transformation.
            if (value is bool)
            {
                return new List<ITransformation>() { new CircleTransformation() };
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
