/*
 * Builds in code a vertically centred column holding a 120-unit image and a white, centred text.
 * Both are fixed at construction. When a refresh command is given, it is attached as a tap on the
 * whole column, so a tap on the image, the text or the padding runs it.
 */
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Controls;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.ContentViews
{
    /// <summary>
    /// The empty state of a list: an image and a text. With a refresh command, a tap on it loads
    /// the list again.
    /// </summary>
    public class EmptyView : ContentView
    {
        public EmptyView(string image, string text, ICommand refreshCommand = null)
        {
            var layout = new StackLayout
            {
                Spacing = 16,
                Padding = new Thickness(20, 40),
                VerticalOptions = LayoutOptions.Center,
                Children =
                {
                    new CachedImage
                    {
                        Source = image,
                        HeightRequest = 120,
                        WidthRequest = 120,
                        HorizontalOptions = LayoutOptions.Center
                    },
                    new InetLabel
                    {
                        Text = text,
                        TextColor = (Color)Application.Current.Resources["ColorWhiteBoostTheChange"],
                        HorizontalTextAlignment = TextAlignment.Center
                    }
                }
            };

            // Without a command no recognizer is added, so taps on the empty state do nothing.
            if (refreshCommand != null)
            {
                layout.GestureRecognizers.Add(new TapGestureRecognizer { Command = refreshCommand });
            }

            Content = layout;
        }
    }
}
