/*
 * Builds the row template for one goal of an idea, which is a 32 by 32 cached icon followed by a
 * title label in a horizontal stack that shows only when its item is checked. Also declares the
 * page's base class tied to BCIdeaDetailViewModel.
 */
using FFImageLoading.Forms;
using Brarovo.Solrivik.BoostTheChange.ViewModels;
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public partial class BCIdeaDetailPage : BCIdeaDetailPageXaml
    {
        private DataTemplate LoadDataTemplate()
        {
            // The factory builds new controls for each realized item, so every row binds to its
            // own item's properties rather than to the page's view model.
            return new DataTemplate(() =>
            {
                var goalIcon = new CachedImage
                {
                    Margin = new Thickness(0, 8.0, 4.0, 0),
                    HeightRequest = 32,
                    WidthRequest = 32
                };
                Grid.SetColumn(goalIcon, 0);
                goalIcon.SetBinding(CachedImage.SourceProperty, "GoalIcon");

                var goalTitle = new InetLabel()
                {
                    Margin = new Thickness(4.0, 8.0, 0, 0),
                    TextColor = (Color)Application.Current.Resources["ColorWhiteBoostTheChange"],
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetColumn(goalTitle, 1);
                goalTitle.SetBinding(Label.TextProperty, "EnumeratedTitle");
                goalTitle.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZaraLt");
                goalTitle.SetDynamicResource(Label.FontSizeProperty, "13HelveticaSize");

                var stackLayout = new StackLayout()
                {
                    Spacing = 0,
                    Orientation = StackOrientation.Horizontal,
                    Children =
                    {
                        goalIcon,
                        goalTitle
                    }
                };
                // One binding on the stack hides the icon and title together when IsChecked is
                // false.
                stackLayout.SetBinding(VisualElement.IsVisibleProperty, "IsChecked");

                return stackLayout;
            });
        }
    }

    /// <summary>
    /// Closes the generic base over BCIdeaDetailViewModel, and its empty constructor adds nothing
    /// to the base's setup.
    /// </summary>
    public class BCIdeaDetailPageXaml : ModelBoundContentPage<BCIdeaDetailViewModel>
    {
        public BCIdeaDetailPageXaml()
        {
        }
    }
}
