/*
 * Builds the gallery item template: each item becomes a white container holding a cached image
 * whose source binds to the item's Url, sized to MainGrid's width and centred vertically.
 */
using Xamarin.Forms;
using FFImageLoading.Forms;

namespace Brarovo.Solrivik.InStories.Pages
{
    public partial class ISFeedEditPage : ISFeedEditPageXaml
    {
        private DataTemplate CreateImageItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var image = new CachedImage();
                var container = new ContentView
                {
                    BackgroundColor = Color.White
                };
                image.SetBinding(CachedImage.SourceProperty, new Binding("Url"));
                // The binding source is MainGrid rather than the item, so every image tracks the
                // grid's current width.
                image.SetBinding(VisualElement.WidthRequestProperty, new Binding("Width", source: MainGrid));
                image.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
                container.Content = image;
                return container;
            });
        }
    }
}
