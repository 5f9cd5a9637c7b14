/*
 * Builds in code the layout for one hashtag row: a grid with a fixed 60-unit icon column, a
 * star-sized text column and a one-unit separator row below. Two copies of the same icon share the
 * first cell, and the app theme decides which one shows. The label binds to the item's Hashtag
 * property and takes its size and color from dynamic resources, so it follows later resource
 * changes.
 */
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.InStories.ContentViews;
using Brarovo.Solrivik.InStories.Converters;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.InStories.Pages
{
    public partial class ISFeedDetailPage : ISFeedDetailPageXaml
    {
        private sealed partial class HashtagTemplate
        {
            /// <summary>
            /// Each call builds a new grid, so no two rows share controls.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition{Width = new GridLength(60)},
                        new ColumnDefinition{Width = new GridLength(1, GridUnitType.Star)}
                    },
                    RowDefinitions =
                    {
                        new RowDefinition{Height=GridLength.Auto},
                        new RowDefinition{Height=new GridLength(1)}
                    }
                };

                var darkModeIcon = new InetIcon { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.CenterAndExpand, WidthRequest = 30, Source = "ic_hashtag.png", Margin = new Thickness(10) };
                // SetOnAppTheme takes the light value, then the dark value, so this copy shows
                // only in dark theme.
                darkModeIcon.SetOnAppTheme(VisualElement.IsVisibleProperty, false, true);
                grid.Children.Add(darkModeIcon, 0, 0);

                var lightModeIcon = new InetIcon { VerticalOptions = LayoutOptions.Center, ThemeIsApplied = false, HorizontalOptions = LayoutOptions.CenterAndExpand, WidthRequest = 30, Source = "ic_hashtag.png", Margin = new Thickness(10) };
                lightModeIcon.SetOnAppTheme(VisualElement.IsVisibleProperty, true, false);
                grid.Children.Add(lightModeIcon, 0, 0);

                var hashtagLabel = new InStoriesLabelBold { VerticalTextAlignment = TextAlignment.Center, VerticalOptions = LayoutOptions.Center, Margin = new Thickness(0, 5, 0, 0) };
                // If the key is missing, caseConverter stays null and the binding passes Hashtag
                // through unconverted.
                Application.Current.Resources.TryGetValue("StringCaseConverter", out var caseConverter);
                hashtagLabel.SetBinding(Label.TextProperty, new Binding("Hashtag", converter: caseConverter as IValueConverter, converterParameter: "c"));
                hashtagLabel.SetDynamicResource(Label.FontSizeProperty, "14MonumentGroteskSize");
                hashtagLabel.SetDynamicResource(Label.TextColorProperty, "SecondaryColor");
                grid.Children.Add(hashtagLabel, 1, 0);

                var separator = new BoxView { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
                separator.SetDynamicResource(VisualElement.BackgroundColorProperty, "SecondaryColor");
                // Column 0 up to 2 and row 1 up to 2 make the separator span both columns in the
                // one-unit bottom row.
                grid.Children.Add(separator, 0, 2, 1, 2);

                return grid;
            }
        }
    }
}
