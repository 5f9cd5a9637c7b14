/*
 * Turns a bound feed item into the FFImageLoading transformations for its cached image: a crop for
 * items with video, none otherwise.
 */
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.InStories.Model;

namespace Brarovo.Solrivik.InStories.Converters
{
    public class FeedItemToCachedImageTransformationsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The type pattern also rejects a null value, which falls through to the null result.
            if (value is FeedItem feedItem)
            {
                // Only feed items with video are cropped; items without video, and other values,
                // get null.
                if (feedItem.HasVideo)
                    return new List<ITransformation>() { new CropTransformation(1, 1, -1) };
            }

            return null;
        }

        /// <summary>
        /// No reverse mapping exists; the value passes back unchanged.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
