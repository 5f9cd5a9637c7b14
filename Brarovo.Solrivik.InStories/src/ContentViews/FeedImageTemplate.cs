/*
 * Feed row whose media is a single photo that fills its area, with the same tap handling as the
 * other feed rows.
 */
using System;
using Brarovo.Solrivik.InStories.Converters;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.ContentViews
{
    /// <summary>
    /// Feed row of a publication with one photo.
    /// </summary>
    public class FeedImageTemplate : FeedBaseTemplate
    {
        public FeedImageTemplate()
        {
            var image = new CachedImage
            {
                Aspect = Aspect.AspectFill,
                RetryCount = 0,
                LoadingPlaceholder = "img_default_feed.png",
                ErrorPlaceholder = "img_default_feed.png",
                AutomationId = "FeedImage"
            };
            image.SetBinding(CachedImage.SourceProperty, "ImageItem.Thumbnail.Medium");
            // ImageToHeightConverter produces the height from ImageItem, and the CachedImage
            // itself is passed as the converter parameter.
            image.SetBinding(HeightRequestProperty, new Binding("ImageItem", converter: new ImageToHeightConverter(), converterParameter: image));

            var doubleTap = new TapGestureRecognizer { NumberOfTapsRequired = 2 };
            // The double tap is added before the single tap, as in the other feed rows, and null
            // picks the base row's heart.
            doubleTap.Tapped += (sender, e) => OnFeedDoubleTap(null);
            var singleTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            singleTap.Tapped += async (sender, e) => await OnFeedSingleTap();
            image.GestureRecognizers.Add(doubleTap);
            image.GestureRecognizers.Add(singleTap);

            FeedMediaView = image;
        }
    }
}
