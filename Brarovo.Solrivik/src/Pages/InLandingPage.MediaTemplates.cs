/*
 * Builds two cell templates for media items, one for videos and one for images, each a 180-high
 * grid whose image binds to a property of the item. The video template also sends taps to the
 * page's video command, passing the tapped item.
 */
using FFImageLoading.Forms;

using Xamarin.Forms;

namespace Brarovo.Solrivik.Pages
{
	public partial class InLandingPage : InLandingPageXaml
	{
        private DataTemplate CreateVideoTemplate()
        {
            // The factory runs for each realized item, so each cell gets its own grid and
            // bindings.
            return new DataTemplate(() =>
            {
                var grid = new Grid { HeightRequest = 180 };

                var tap = new TapGestureRecognizer();
                // With the page as source, the command is looked up on the page's BindingContext,
                // not on the item that is the cell's context.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.VideoCommand", source: this));
                // The "." path passes the whole item as the command parameter.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                grid.GestureRecognizers.Add(tap);

                // RetryCount 0 means a failed thumbnail load is not retried.
                var thumbnail = new CachedImage
                {
                    Aspect = Aspect.AspectFill,
                    RetryCount = 0
                };
                thumbnail.SetBinding(CachedImage.SourceProperty, new Binding("VideoThumbnail"));
                // With no rows or columns, all children share one cell, so add order sets
                // stacking: thumbnail, dimming overlay, then the play icon on top.
                grid.Children.Add(thumbnail);

                // InputTransparent keeps the overlay from taking touches.
                grid.Children.Add(new BoxView
                {
                    Opacity = 0.4,
                    BackgroundColor = Color.Black,
                    InputTransparent = true
                });

                grid.Children.Add(new CachedImage
                {
                    Aspect = Aspect.AspectFit,
                    RetryCount = 0,
                    Source = "ic_play.png",
                    WidthRequest = 40,
                    HeightRequest = 40,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    InputTransparent = true
                });

                return grid;
            });
        }

        private DataTemplate CreateImageTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid { HeightRequest = 180 };

                var image = new CachedImage
                {
                    Aspect = Aspect.AspectFill,
                    RetryCount = 0
                };
                // Image items bind only the source and have no tap handling.
                image.SetBinding(CachedImage.SourceProperty, new Binding("Image"));
                grid.Children.Add(image);

                return grid;
            });
        }
	}
}
