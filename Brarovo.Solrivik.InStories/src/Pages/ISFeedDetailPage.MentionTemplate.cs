/*
 * Builds, in code, the item template for a user row on the feed detail page: a round photo, a bold
 * full name, an "@" plus the user name, and a one-unit separator line. CreateUserTemplate lays
 * these out in a grid with three rows and two columns, and binds them to each item's FullName,
 * UserName and Photo. CreateProfileImage supplies two stacked photo images, of which only one is
 * visible per app theme. FindConverter resolves the full-name converter by key, first from the
 * page's resources and then from the application's.
 */
namespace Brarovo.Solrivik.InStories.Pages
{
    using FFImageLoading.Forms;
    using FFImageLoading.Transformations;
    using Brarovo.Solrivik.Comun.Controls;
    using Brarovo.Solrivik.Comun.Exceptions;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class ISFeedDetailPage : ISFeedDetailPageXaml
    {
        private DataTemplate CreateUserTemplate()
        {
            // The factory lambda runs once for each realized item, so every row gets its own
            // controls and bindings.
            return new DataTemplate(() =>
            {
                var grid = new Grid { RowSpacing = 0 };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The third row is one unit high and holds only the separator, so it sets the
                // line's thickness.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

                // Both images sit in the same cell; the boolean flag makes exactly one of them
                // visible in any theme, so their placeholders can differ per theme.
                grid.Children.Add(CreateProfileImage("ic_profile_small.png", true));
                grid.Children.Add(CreateProfileImage("ic_profile_small_white.png", false));

                var fullNameLabel = new InStoriesLabelBold
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 5, 0, 0)
                };
                Grid.SetRow(fullNameLabel, 0);
                Grid.SetColumn(fullNameLabel, 1);
                // When FindConverter returns null, the binding applies no conversion and FullName
                // is shown unchanged.
                fullNameLabel.SetBinding(Label.TextProperty, new Binding("FullName", converter: FindConverter("StringCaseConverter"), converterParameter: "c"));
                // A dynamic resource, unlike a fixed value, lets the font size follow later
                // changes to that resource entry.
                fullNameLabel.SetDynamicResource(Label.FontSizeProperty, "14MonumentGroteskSize");
                grid.Children.Add(fullNameLabel);

                var userNameLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Margin = new Thickness(0, 0, 0, 5),
                    Spacing = 0
                };
                Grid.SetRow(userNameLayout, 1);
                Grid.SetColumn(userNameLayout, 1);

                userNameLayout.Children.Add(new InStoriesLabel
                {
                    FontSize = 14,
                    Text = "@",
                    VerticalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.Center
                });

                var userNameLabel = new InStoriesLabel
                {
                    FontSize = 14,
                    VerticalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                userNameLabel.SetBinding(Label.TextProperty, "UserName");
                userNameLayout.Children.Add(userNameLabel);
                grid.Children.Add(userNameLayout);

                var separator = new BoxView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(separator, 2);
                Grid.SetColumn(separator, 0);
                Grid.SetColumnSpan(separator, 2);
                separator.SetDynamicResource(VisualElement.BackgroundColorProperty, "SecondaryColor");
                grid.Children.Add(separator);

                return grid;
            });
        }

        private static CachedImage CreateProfileImage(string placeholder, bool visibleInLightTheme)
        {
            // RetryCount 0 shows the error placeholder after the first failed load. The image
            // decodes at 60 DIP wide, twice the 30 requested, and each side has a margin of 10.
            var image = new CachedImage
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 30,
                RetryCount = 0,
                DownsampleWidth = 60,
                DownsampleUseDipUnits = true,
                ErrorPlaceholder = placeholder,
                LoadingPlaceholder = placeholder,
                Margin = new Thickness(10)
            };
            Grid.SetColumn(image, 0);
            Grid.SetRow(image, 0);
            // Spanning rows 0 and 1 centers the photo vertically beside both the name and the
            // user-name lines.
            Grid.SetRowSpan(image, 2);
            // For true, the image shows in the light theme and hides in the dark; for false, the
            // reverse.
            image.SetOnAppTheme(VisualElement.IsVisibleProperty, visibleInLightTheme, !visibleInLightTheme);
            image.SetBinding(CachedImage.SourceProperty, "Photo");
            image.Transformations.Add(new CircleTransformation());
            return image;
        }

        /// <summary>
        /// The page's resources win over the application's. The method returns null when the key is
        /// in neither, or when the stored value is not an IValueConverter.
        /// </summary>
        private IValueConverter FindConverter(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value as IValueConverter;
            }

            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value as IValueConverter;
            }

            return null;
        }
    }
}
