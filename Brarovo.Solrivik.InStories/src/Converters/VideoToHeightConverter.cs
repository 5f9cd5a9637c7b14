/*
 * Gives a video's display height. Vertical videos, null and non-video values get the screen width;
 * other videos are sized by their VideoItem.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.InStories.Model;

namespace Brarovo.Solrivik.InStories.Converters
{
    public class VideoToHeightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var height = Globals.ScreenWidth;
            var video = value as VideoItem;
            if (video != null && !video.IsVertical)
            {
                // The width argument is null and the float out value is discarded; only the
                // returned height is used.
                height = video.GetResizedHeight(null, out float _);
            }
            return height;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
