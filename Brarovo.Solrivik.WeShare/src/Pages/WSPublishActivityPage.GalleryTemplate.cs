/*
 * Builds the gallery's item template: each item becomes a fixed-height cell showing its image, and
 * tapping it sends the item's ImageId to the page view model's command.
 */
using Brarovo.Solrivik.WeShare.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;

namespace Brarovo.Solrivik.WeShare.Pages
{
    public partial class WSPublishActivityPage : WSPublishActivityPageXaml
    {
        private DataTemplate CreateGalleryImageTemplate()
        {
            // The factory runs once per item, so every cell gets its own image and tap recognizer.
            return new DataTemplate(() =>
            {
                var image = new CachedImage
                {
                    BackgroundColor = Color.Blue,
                    Aspect = Aspect.AspectFill
                };
                image.SetBinding(CachedImage.SourceProperty, "Source");

                var tapGesture = new TapGestureRecognizer();
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.GalleryImageTappedCommand", source: this));
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, "ImageId");
                image.GestureRecognizers.Add(tapGesture);

                var grid = new Grid { Margin = new Thickness(5) };
                // The single 95-unit row fixes each cell's height.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(95) });
                grid.Children.Add(image);
                return grid;
            });
        }
    }

    /// <summary>
    /// Closes the generic base over WSPublishActivityViewModel, giving the partial page a
    /// non-generic parent.
    /// </summary>
    public class WSPublishActivityPageXaml : ModelBoundContentPage<WSPublishActivityViewModel>
    {
    }
}
