/*
 * Converts an ImageItem into the height it needs at the width of the View passed as the converter
 * parameter. The result is always a float, and it falls back to 0 whenever that height cannot be
 * worked out.
 */
using Brarovo.Solrivik.Comun.Utils;
using System;
using System.Globalization;
using Xamarin.Essentials;
using Xamarin.Forms;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.InStories.Model;

namespace Brarovo.Solrivik.InStories.Converters
{
    public class ImageToHeightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            float height = 0;
            var image = value as ImageItem;
            if (image != null)
            {
                var view = parameter as View;
                if (view != null)
                {
                    // In Xamarin.Forms, -1 marks an unset size. So the laid-out Width is tried
                    // first, then WidthRequest, then the screen width; a view not yet laid out
                    // with WidthRequest 300 uses 300.
                    var width = !view.Width.DoubleEquals(-1)
                                  ? view.Width
                                  : view.WidthRequest;
                    width = width.DoubleEquals(-1) ? Globals.ScreenWidth : width;

                    // The width is truncated to int before resizing. A NaN result leaves height at
                    // 0, as do a missing image or a parameter that is not a View.
                    var resizedHeight = image.GetResizedHeight((int)width);
                    if (!float.IsNaN(resizedHeight))
                    {
                        height = resizedHeight;
                    }
                }
            }
            return height;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
