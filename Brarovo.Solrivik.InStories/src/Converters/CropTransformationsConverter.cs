/*
 * One-way converter that picks an FFImageLoading crop for a video. Non-vertical videos get a crop
 * shaped by their own height-to-width ratio. Vertical videos and any other value get a fixed
 * default crop.
 */
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Essentials;
using Xamarin.Forms;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.InStories.Model;

namespace Brarovo.Solrivik.InStories.Converters
{
    public class CropTransformationsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is VideoItem video)
            {
                // For example, 1080 high by 1920 wide gives 0.5625. Both sides are cast to double,
                // so a zero width yields infinity or NaN rather than an exception.
                var cropHeightRatio = (double)video.Height / (double)video.Width;
                if (!video.IsVertical)
                    return new List<ITransformation>() { new CropTransformation() { ZoomFactor = 1, XOffset = 0, YOffset = 0, CropHeightRatio = cropHeightRatio } };
            }

            // Vertical videos, null and any value that is not a VideoItem end up here.
            return new List<ITransformation>() { new CropTransformation() { ZoomFactor = 1, XOffset = 1, YOffset = -1 } };
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
