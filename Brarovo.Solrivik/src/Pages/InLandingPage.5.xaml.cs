/*
 * Builds the template for a tappable link row. Each row is a light-gray-edged white card holding
 * an optional icon and an upper-cased caption. A tap sends the row's item to the page's
 * LinkCommand. Resources are looked up on the page first and on the application second.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using FFImageLoading;
using FFImageLoading.Forms;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.ContentViews;
using InStories;
using InStories.Header;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    public partial class InLandingPage
    {
        private DataTemplate CreateLinkItemTemplate()
        {
            // The factory runs for each row it creates, so every row gets its own views and tap
            // recognizer.
            return new DataTemplate(() =>
            {
                // The 1-unit padding lets this gray grid show around the white inner grid as a
                // thin border. The bottom margin of 10 spaces the rows apart.
                var border = new Grid
                {
                    Padding = new Thickness(1),
                    Margin = new Thickness(0, 0, 0, 10),
                    BackgroundColor = (Color)FindTemplateResource("ColorLightGrayInStories")
                };

                var background = new Grid
                {
                    BackgroundColor = Color.White,
                    Padding = new Thickness(0)
                };

                var content = new Grid
                {
                    HeightRequest = 65,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Padding = new Thickness(5, 0)
                };
                content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var tap = new TapGestureRecognizer();
                // The source is the page, not the row, so the command comes from the page's
                // binding context. The next binding passes the row's own item as the parameter.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.LinkCommand", source: this));
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                content.GestureRecognizers.Add(tap);

                // InputTransparent lets taps on the image reach the content grid's recognizer.
                // RetryCount 0 disables retries of a failed load.
                var icon = new CachedImage
                {
                    Aspect = Aspect.AspectFit,
                    RetryCount = 0,
                    WidthRequest = 40,
                    HeightRequest = 40,
                    VerticalOptions = LayoutOptions.Center,
                    InputTransparent = true
                };
                icon.SetBinding(CachedImage.SourceProperty, new Binding("Icon"));
                // When HasIcon is false, the icon is hidden.
                icon.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasIcon"));
                content.Children.Add(icon);

                var caption = new InetLabelBold
                {
                    FontSize = 14,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    CharacterSpacing = 5,
                    InputTransparent = true
                };
                Grid.SetColumn(caption, 1);
                caption.SetBinding(Label.TextProperty, new Binding("Label", converter: (IValueConverter)FindTemplateResource("UpperCaseConverter")));
                content.Children.Add(caption);

                background.Children.Add(content);
                border.Children.Add(background);
                return border;
            });
        }

        private object FindTemplateResource(string key)
        {
            // A key in the page's own resources wins over one with the same key in the
            // application's resources.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
