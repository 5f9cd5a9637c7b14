/*
 * Builds views for the idea detail page in code: an idea card whose events go to handlers on this
 * page, and a row template that shows a goal's icon and numbered title only while the goal is
 * checked. Colors are read once from the page or application resources, but fonts stay linked as
 * dynamic resources.
 */
using FFImageLoading.Forms;
using Brarovo.Solrivik.BoostTheChange.ViewModels;
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.BoostTheChange.ContentViews;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public partial class BCSingleIdeaDetailPage : BCSingleIdeaDetailPageXaml
    {
        /// <summary>
        /// The card of the idea, wired to this page's size, "see more" and translate handlers.
        /// </summary>
        private object LoadObservationTemplate()
        {
            var card = new BCIdeaCardView();
            // Each call makes a new card and subscribes this page to its size-change, "see more"
            // and translate events.
            card.StackLayoutSizeChanged += StackLayoutSizeChanged;
            card.SeeMoreClicked += SeeMoreClicked;
            card.TranslateIdeaTapped += TranslateIdeaTapped;
            return card;
        }

        /// <summary>
        /// Row of a checked goal: icon and enumerated title, visible only while the goal is checked.
        /// </summary>
        private DataTemplate CreateCheckedGoalTemplate()
        {
            return new DataTemplate(() =>
            {
                var goalRow = new StackLayout
                {
                    Spacing = 0d,
                    Orientation = StackOrientation.Horizontal
                };
                // Unchecked goals still get a row, but the row is hidden, so the checked state
                // alone decides what the user sees.
                goalRow.SetBinding(VisualElement.IsVisibleProperty, "IsChecked");

                var goalIcon = new CachedImage
                {
                    HeightRequest = 32d,
                    WidthRequest = 32d,
                    Margin = new Thickness(0d, 8d, 4d, 0d)
                };
                Grid.SetColumn(goalIcon, 0);
                goalIcon.SetBinding(CachedImage.SourceProperty, "GoalIcon");
                goalRow.Children.Add(goalIcon);

                var goalTitle = new InetLabel();
                Grid.SetColumn(goalTitle, 1);
                goalTitle.Margin = new Thickness(4d, 8d, 16d, 0d);
                goalTitle.HorizontalTextAlignment = TextAlignment.Start;
                // The color is read once when the row is built, so later changes to the resource
                // do not reach existing rows, unlike the font family and size set as dynamic
                // resources below.
                goalTitle.TextColor = (Color)FindStaticResource("ColorWhiteBoostTheChange");
                goalTitle.HorizontalOptions = LayoutOptions.Start;
                goalTitle.VerticalOptions = LayoutOptions.Center;
                goalTitle.VerticalTextAlignment = TextAlignment.Center;
                goalTitle.SetBinding(Label.TextProperty, "EnumeratedTitle");
                goalTitle.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZaraLt");
                goalTitle.SetDynamicResource(Label.FontSizeProperty, "13HelveticaSize");
                goalRow.Children.Add(goalTitle);

                return goalRow;
            });
        }

        private object FindStaticResource(string key)
        {
            // A key in the page's own dictionary takes priority over the application-wide entry.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // Falls back to the application dictionary, whose indexer throws if the key is missing
            // there too.
            return Application.Current.Resources[key];
        }
    }

    /// <summary>
    /// Non-generic base that gives the partial page its model type, BCSingleIdeaDetailViewModel.
    /// </summary>
    public class BCSingleIdeaDetailPageXaml : ModelBoundContentPage<BCSingleIdeaDetailViewModel>
    {
    }
}
