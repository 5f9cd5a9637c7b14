/*
 * Defines bindable properties through which a page supplies the advertisement item and the command
 * handlers for this detail grid, and builds the templates for its image carousel and page
 * indicator. Each carousel image binds its source to its own item and takes its downsample width
 * from the carousel's binding context. Tapping an image calls OnImagesCarrouselClicked.
 * ImageCollection pairs a list of image strings with one chosen image.
 */
using System.Windows.Input;
using Brarovo.Solrivik.Tablon.Model;
using FFImageLoading.Forms;
using PanCardView.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Tablon.ContentViews
{
    public partial class TBAdvertisementDetail : Grid
    {
        /// <summary>
        /// All nine properties default to null and bind two-way, so a value set on this view is
        /// also written back to a bound source.
        /// </summary>
        public static readonly BindableProperty AdvertisementItemProperty =
        BindableProperty.Create(nameof(AdvertisementItem), typeof(AdvertisementItem), typeof(TBAdvertisementDetail), null, BindingMode.TwoWay);
        public static readonly BindableProperty TranslatorCommandProperty =
        BindableProperty.Create(nameof(TranslatorCommand), typeof(ICommand), typeof(TBAdvertisementDetail), null, BindingMode.TwoWay);
        public static readonly BindableProperty BackwardCommandProperty =
        BindableProperty.Create(nameof(BackwardCommand), typeof(ICommand), typeof(TBAdvertisementDetail), null, BindingMode.TwoWay);
        public static readonly BindableProperty ShareCommandProperty =
        BindableProperty.Create(nameof(ShareCommand), typeof(ICommand), typeof(TBAdvertisementDetail), null, BindingMode.TwoWay);
        public static readonly BindableProperty ReportCommandProperty =
        BindableProperty.Create(nameof(ReportCommand), typeof(ICommand), typeof(TBAdvertisementDetail), null, BindingMode.TwoWay);
        public static readonly BindableProperty FavoriteCommandProperty =
        BindableProperty.Create(nameof(FavoriteCommand), typeof(ICommand), typeof(TBAdvertisementDetail), null, BindingMode.TwoWay);
        public static readonly BindableProperty MakeCallCommandProperty =
        BindableProperty.Create(nameof(MakeCallCommand), typeof(ICommand), typeof(TBAdvertisementDetail), null, BindingMode.TwoWay);
        public static readonly BindableProperty MapTapCommandProperty =
        BindableProperty.Create(nameof(MapTapCommand), typeof(ICommand), typeof(TBAdvertisementDetail), null, BindingMode.TwoWay);
        public static readonly BindableProperty ContactMailCommandProperty =
        BindableProperty.Create(nameof(ContactMailCommand), typeof(ICommand), typeof(TBAdvertisementDetail), null, BindingMode.TwoWay);

        private DataTemplate CreateImageItemTemplate()
        {
            return new DataTemplate(() =>
            {
                // RetryCount 0 means a failed load is not retried, and the image fills its width,
                // cropping to keep its aspect.
                var image = new CachedImage
                {
                    RetryCount = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    DownsampleToViewSize = true,
                    Aspect = Aspect.AspectFill
                };
                image.SetBinding(CachedImage.SourceProperty, new Binding("."));
                // Width is read from the carousel's BindingContext, not from the carousel itself,
                // so that context object must expose a Width for downsampling to use it.
                image.SetBinding(CachedImage.DownsampleWidthProperty, new Binding("BindingContext.Width", source: CarouselView));

                var tapGesture = new TapGestureRecognizer();
                // Every template instance gets its own recognizer, so the handler receives the
                // tapped image as sender.
                tapGesture.Tapped += OnImagesCarrouselClicked;
                image.GestureRecognizers.Add(tapGesture);
                return image;
            });
        }

        private DataTemplate CreateIndicatorItemTemplate()
        {
            return new DataTemplate(() =>
            {
                // Each dot has 2 units of space on either side, and the negative bottom margin of
                // 5 pulls it down below its slot.
                var indicator = new IndicatorItemView
                {
                    Margin = new Thickness(2, 0, 2, -5)
                };
                indicator.SetValue(CircleFrame.SizeProperty, 7d);
                return indicator;
            });
        }
    }

    public class ImageCollection
    {
        public System.Collections.Generic.IList<string> Images
        {
            get; private set;
        }

        public string CurrentImage
        {
            get; private set;
        }

        /// <summary>
        /// The list reference is stored as passed, without a copy. Nothing checks that currentImage
        /// appears in it, and the private setters keep both values fixed after construction.
        /// </summary>
        public ImageCollection(System.Collections.Generic.IList<string> images, string currentImage)
        {
            this.Images = images;
            this.CurrentImage = currentImage;
        }
    }
}
