/*
 * Builds the view for one gallery image on the advertisement form page. The view is a cached,
 * aspect-filling image in a fixed-height grid, and tapping it runs the gallery command with the
 * item's ImageId.
 */
using FFImageLoading.Forms;
using Brarovo.Solrivik.Comun.ContentViews;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Tablon.ContentViews;
using Brarovo.Solrivik.Tablon.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Tablon.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TBAdvertisementFormPage : TBAdvertisementFormPageXaml
    {
        private object CreateGalleryImageView()
        {
            var image = new CachedImage { Aspect = Aspect.AspectFill };
            image.SetBinding(CachedImage.SourceProperty, "Source");

            var tapGesture = new TapGestureRecognizer();
            // The command is looked up through the binding source's BindingContext, while the
            // parameter comes from the cell's own gallery item.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("BindingContext.GalleryImageTappedCommand", source: thisTBAdvertisementFormPage));
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, "ImageId");
            image.GestureRecognizers.Add(tapGesture);

            var grid = new Grid { Margin = new Thickness(5) };
            // A single 95-unit row keeps every cell the same height, whatever the image's size.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(95) });
            grid.Children.Add(image);
            return grid;
        }
    }

    public class TBAdvertisementFormPageXaml : ModelBoundContentPage<TBAdvertisementFormViewModel> { }
}
