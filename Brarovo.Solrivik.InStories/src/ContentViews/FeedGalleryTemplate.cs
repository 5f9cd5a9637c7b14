/*
 * Feed row whose media is a carousel of the publication's gallery photos, with square indicators
 * and each photo fitted whole. Taps on the carousel open the detail or like the publication
 * through the base row's handlers.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;
using CarouselAbstractions = CarouselView.FormsPlugin.Abstractions;

namespace Brarovo.Solrivik.InStories.ContentViews
{
    /// <summary>
    /// Feed row of a publication with several photos, shown in a carousel.
    /// </summary>
    public class FeedGalleryTemplate : FeedBaseTemplate
    {
        public FeedGalleryTemplate()
        {
            var carousel = new Comun.Controls.CarouselViewControl
            {
                ShowIndicators = true,
                IndicatorsShape = CarouselAbstractions.IndicatorsShape.Square,
                Orientation = CarouselAbstractions.CarouselViewOrientation.Horizontal,
                ItemTemplate = new DataTemplate(() =>
                {
                    var image = new CachedImage
                    {
                        Aspect = Aspect.AspectFit,
                        RetryCount = 0,
                        LoadingPlaceholder = "img_default_feed.png",
                        ErrorPlaceholder = "img_default_feed.png"
                    };
                    // Each carousel item binds to its own gallery entry, not to the FeedItem.
                    image.SetBinding(CachedImage.SourceProperty, "Thumbnail.Medium");
                    return image;
                })
            };
            carousel.SetBinding(CarouselAbstractions.CarouselViewControl.ItemsSourceProperty, "GalleryImage");
            // The height comes from the item, so every photo of one gallery shares a single
            // height.
            carousel.SetBinding(HeightRequestProperty, "HeightCarousel");

            var doubleTap = new TapGestureRecognizer { NumberOfTapsRequired = 2 };
            // Passing null makes the base row use its own heart overlay.
            doubleTap.Tapped += (sender, e) => OnFeedDoubleTap(null);
            var singleTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The returned bool is ignored here.
            singleTap.Tapped += async (sender, e) => await OnFeedSingleTap();
            carousel.GestureRecognizers.Add(doubleTap);
            carousel.GestureRecognizers.Add(singleTap);

            FeedMediaView = carousel;
        }
    }
}
