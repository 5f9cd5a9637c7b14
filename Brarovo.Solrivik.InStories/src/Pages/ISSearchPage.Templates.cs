/*
 * Builds the code-defined parts of the search page: its named elements, its cleanup, and the
 * loaders for the hashtag and people rows. HashtagRowTemplate lays out a row from an icon, the
 * hashtag, a short count with wording chosen by bound flags, and an arrow. PersonRowTemplate
 * builds its content from the template the page's LoadDataTemplate returns. Dispose tells both
 * result lists that they are disappearing.
 */
using System;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.InStories.ContentViews;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Pages
{
    /// <summary>
    /// Named elements of the search page built by InitializeComponent, and the loaders of its two
    /// list rows: hashtags (HashtagRowTemplate) and people (PersonRowTemplate).
    /// </summary>
    public partial class ISSearchPage : ISSearchPageXaml, IDisposable
    {
        private ISSearchPage thisISSearchPageXaml;
        private InStoriesNavigationBar NavigationBar;
        private Grid MainGrid;
        private InStoriesSearchEntry SearchEntry;
        private InStoriesLabel NoResultsLabel;
        private ScrollableFlowListView FlowListViewHashtag;
        private ScrollableFlowListView FlowListView;

        /// <summary>
        /// Each list is checked for null, so Dispose also works if the page never created one of
        /// them.
        /// </summary>
        public void Dispose()
        {
            FlowListView?.OnDisappearing();
            FlowListViewHashtag?.OnDisappearing();
        }

        /// <summary>
        /// Hashtag row: the hashtag and how many publications carry it.
        /// </summary>
        private sealed class HashtagRowTemplate
        {
            internal object[] parentValues;
            internal ISSearchPage root;

            internal object LoadDataTemplate()
            {
                var grid = new Grid { RowSpacing = 0, ColumnSpacing = 0, Margin = new Thickness(24, 0) };
                // A single row 64 high. The four star columns divide the width in the proportions
                // 40, 16, 241 and 30, and the second column stays empty as a gap between the icon
                // and the text.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(64) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(16, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(241, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });

                grid.Children.Add(new InetIcon
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Source = "ic_hashtag.png",
                    HeightRequest = 60,
                    WidthRequest = 60
                }, 0, 0);

                var textGrid = new Grid { RowSpacing = 0, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Start };
                textGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                textGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

                var hashtagLabel = new InStoriesLabelBold { VerticalOptions = LayoutOptions.End };
                hashtagLabel.SetDynamicResource(Label.FontSizeProperty, "14MonumentGroteskSize");
                hashtagLabel.SetDynamicResource(Label.TextColorProperty, "SecondaryColor");
                hashtagLabel.SetBinding(Label.TextProperty, "Hashtag");
                textGrid.Children.Add(hashtagLabel, 0, 0);

                var appearances = new StackLayout { VerticalOptions = LayoutOptions.Start, Orientation = StackOrientation.Horizontal, Spacing = 0 };
                var countLabel = new InStoriesLabel();
                countLabel.SetDynamicResource(Label.TextColorProperty, "GrayColor");
                countLabel.SetBinding(Label.TextProperty, "AppearancesShort");
                appearances.Children.Add(countLabel);
                // Three wording labels follow the count. Bound to a TagItem, its flags cover every
                // count once, so exactly one of them is visible.
                appearances.Children.Add(CreateAppearanceLabel("IsOneAppearance", "is_hashtag_public_appearance"));
                appearances.Children.Add(CreateAppearanceLabel("IsTwoToFourAppearance", "is_hashtag_public_two_to_four_appearances"));
                appearances.Children.Add(CreateAppearanceLabel("IsZeroOrMoreThanFourAppearance", "is_hashtag_public_appearances"));
                textGrid.Children.Add(appearances, 0, 1);
                grid.Children.Add(textGrid, 2, 0);

                grid.Children.Add(new InetIcon
                {
                    HeightRequest = 12,
                    WidthRequest = 12,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center,
                    Source = "ic_next_black"
                }, 3, 0);

                var separator = new BoxView { HeightRequest = 1, VerticalOptions = LayoutOptions.End };
                separator.SetDynamicResource(VisualElement.BackgroundColorProperty, "SecondaryColor");
                // The separator is faint: its opacity is 0.06 under the light theme and 0.2 under
                // the dark theme.
                separator.SetOnAppTheme(VisualElement.OpacityProperty, 0.06, 0.2);
                Grid.SetColumnSpan(separator, 4);
                // The separator shares row 0 and spans all four columns. Its End alignment places
                // it along the bottom edge.
                grid.Children.Add(separator, 0, 0);

                return grid;
            }

            private static InStoriesLabel CreateAppearanceLabel(string visibleWhen, string textKey)
            {
                // The text is translated once, when the label is built; only its visibility is
                // bound.
                var label = new InStoriesLabel { Text = (string)new TranslateExtension { Text = textKey }.ProvideValue(null) };
                label.SetDynamicResource(Label.FontFamilyProperty, "ABCMonumentGroteskLight");
                label.SetBinding(VisualElement.IsVisibleProperty, visibleWhen);
                return label;
            }
        }

        /// <summary>
        /// Person row, built by the page's LoadDataTemplate.
        /// </summary>
        private sealed class PersonRowTemplate
        {
            internal object[] parentValues;
            internal ISSearchPage root;

            internal object LoadDataTemplate()
            {
                // CreateContent is called on the template that the page's LoadDataTemplate
                // returns, and the built view is what this loader hands back.
                return root.LoadDataTemplate().CreateContent();
            }
        }
    }
}
