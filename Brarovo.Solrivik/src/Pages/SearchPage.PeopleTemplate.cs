/*
 * Builds in code the view tree for one person in the search results: a platform-dependent
 * separator above a two-column card with a round photo on the left and name, workplace,
 * department, email, phone numbers, country and local time stacked on the right. LoadDataTemplate
 * assembles the card and hands repeated row shapes to small factory helpers, all of which read
 * styles through FindResource. Each detail row binds to the item's binding context and hides
 * itself through a shared visibility converter. Taps on the email and phone rows go to commands on
 * the SearchPage found in parentValues.
 */
using System.Linq;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    public partial class SearchPage : SearchPageXaml
    {
        private sealed partial class PeopleItemTemplate
        {
            internal object LoadDataTemplate()
            {
                // The first SearchPage in parentValues, or null when there is none; it becomes the
                // binding source for the email and phone tap commands.
                var searchPage = parentValues.OfType<SearchPage>().FirstOrDefault();

                var root = new Grid { RowSpacing = 0 };
                root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var separator = new Grid
                {
                    BackgroundColor = Color.Black,
                    HeightRequest = SeparatorHeight()
                };
                Grid.SetRow(separator, 0);
                root.Children.Add(separator);

                var content = new Grid
                {
                    RowSpacing = 1,
                    ColumnSpacing = 0,
                    Margin = new Thickness(15, 15, 15, 10),
                    BackgroundColor = Color.White
                };
                Grid.SetRow(content, 1);
                // Column 0 is a fixed 50-unit gutter for the photo; column 1 takes the remaining
                // width for every text row.
                content.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
                content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                // Nine auto rows, indices 0 to 8, one per detail line; every row index passed
                // below must stay inside this range.
                for (int i = 0; i < 9; i++)
                {
                    content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                }

                var photoContainer = new Grid();
                Grid.SetRow(photoContainer, 0);
                Grid.SetColumn(photoContainer, 0);
                // Spanning rows 0 to 7 keeps the photo beside the name through the country line,
                // leaving row 8 (local time) free.
                Grid.SetRowSpan(photoContainer, 8);
                // With RetryCount 0, a failed download goes straight to the error placeholder,
                // which is the same profile icon shown while loading; the circle transformation
                // crops the result round.
                var photo = new CachedImage
                {
                    HeightRequest = 35,
                    WidthRequest = 35,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    ErrorPlaceholder = ImageSource.FromFile("ic_profile.png"),
                    LoadingPlaceholder = ImageSource.FromFile("ic_profile.png"),
                    RetryCount = 0
                };
                photo.SetBinding(CachedImage.SourceProperty, "UrlPhoto");
                photo.Transformations.Add(new CircleTransformation());
                photoContainer.Children.Add(photo);
                content.Children.Add(photoContainer);

                var nameContainer = new Grid();
                Grid.SetRow(nameContainer, 0);
                Grid.SetColumn(nameContainer, 1);
                var nameLabel = new InetLabel();
                nameLabel.SetDynamicResource(Label.FontFamilyProperty, "SerifBoldFontFamilyName");
                nameLabel.SetDynamicResource(Label.FontSizeProperty, "13SerifSize");
                // The cast requires the resource to hold a Color; any other type throws
                // InvalidCastException while the template is being built.
                nameLabel.TextColor = (Color)FindResource("ColorLabelInet");
                nameLabel.SetBinding(Label.TextProperty, new Binding("Name",
                    converter: (IValueConverter)FindResource("StringCaseConverter"),
                    converterParameter: "c"));
                nameContainer.Children.Add(nameLabel);
                content.Children.Add(nameContainer);

                content.Children.Add(CreateTextRow(1, "Workplace", "Workplace"));
                content.Children.Add(CreateTextRow(2, "Department", "Department"));

                var emailContainer = new Grid();
                Grid.SetRow(emailContainer, 3);
                Grid.SetColumn(emailContainer, 1);
                BindVisibility(emailContainer, "Email");
                // The command resolves through the page's BindingContext, while the parameter has
                // no explicit source and so is the item's own Email value.
                emailContainer.GestureRecognizers.Add(CreateTap(searchPage, "BindingContext.MailTapCommand", "Email"));
                emailContainer.Children.Add(CreateGrayLabel<InetLabel>("Email"));
                content.Children.Add(emailContainer);

                // Each phone row binds visibility, text and tap parameter to the same path, so the
                // number passed to the command is the number shown; only the long mobile row
                // centers its icon without expanding.
                content.Children.Add(CreatePhoneRow(4, "LongMobileNumber", "ic_smartphone.png", LayoutOptions.Center, searchPage));
                content.Children.Add(CreatePhoneRow(5, "ShortMobileNumber", "ic_smartphone.png", LayoutOptions.CenterAndExpand, searchPage));
                content.Children.Add(CreatePhoneRow(6, "Extension", "ic_phone_gp.png", LayoutOptions.CenterAndExpand, searchPage));

                content.Children.Add(CreateTextRow(7, "Country", "CountryCapitalized"));

                // Right-aligned in column 1; visibility follows LocalTime while the label shows
                // LocalTimeWithText, with the clock icon in the 12-wide first column.
                var timeContainer = new Grid { HorizontalOptions = LayoutOptions.End };
                Grid.SetRow(timeContainer, 8);
                Grid.SetColumn(timeContainer, 1);
                BindVisibility(timeContainer, "LocalTime");
                timeContainer.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(12) });
                timeContainer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                timeContainer.Children.Add(CreateIcon("ic_clock_gp.png", LayoutOptions.Center));
                var timeLabel = CreateGrayLabel<InetLabel>("LocalTimeWithText");
                Grid.SetColumn(timeLabel, 1);
                timeContainer.Children.Add(timeLabel);
                content.Children.Add(timeContainer);

                root.Children.Add(content);
                return root;
            }

            private static double SeparatorHeight()
            {
                // Android gets a 1-unit line, iOS 2, and any other platform 0, which leaves the
                // separator with no height.
                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                        return 1;
                    case Device.iOS:
                        return 2;
                    default:
                        return 0;
                }
            }

            private object FindResource(string key)
            {
                // Walks the VisualElements in parentValues in sequence order and returns the first
                // dictionary holding the key, so an earlier element shadows a later one; elements
                // without Resources are skipped.
                foreach (var element in parentValues.OfType<VisualElement>())
                {
                    if (element.Resources != null && element.Resources.TryGetValue(key, out var value))
                    {
                        return value;
                    }
                }
                // When no element defines the key, the application-wide dictionary is used
                // instead.
                return Application.Current.Resources[key];
            }

            private void BindVisibility(View view, string path)
            {
                // IsVisible comes from the shared converter applied to the value at path with
                // parameter "true", so each row's visibility depends on its own field.
                view.SetBinding(VisualElement.IsVisibleProperty, new Binding(path,
                    converter: (IValueConverter)FindResource("NullOrEmptyBooleanConverter"),
                    converterParameter: "true"));
            }

            /// <summary>
            /// Generic so one gray 12-point style serves both InetLabel text rows and
            /// UnderlineLabel phone numbers; the new() constraint lets it construct either type.
            /// </summary>
            private T CreateGrayLabel<T>(string textPath) where T : Label, new()
            {
                var label = new T();
                label.SetDynamicResource(Label.FontFamilyProperty, "FontFamilyName");
                label.FontSize = 12;
                label.TextColor = (Color)FindResource("ColorGrayInet");
                label.SetBinding(Label.TextProperty, textPath);
                return label;
            }

            /// <summary>
            /// The visibility path may differ from the text path, as with Country and
            /// CountryCapitalized.
            /// </summary>
            private Grid CreateTextRow(int row, string visibilityPath, string textPath)
            {
                var container = new Grid();
                Grid.SetRow(container, row);
                Grid.SetColumn(container, 1);
                BindVisibility(container, visibilityPath);
                container.Children.Add(CreateGrayLabel<InetLabel>(textPath));
                return container;
            }

            private static TapGestureRecognizer CreateTap(SearchPage searchPage, string commandPath, string parameterPath)
            {
                var tap = new TapGestureRecognizer();
                // With the page as source, the path starts at the page, so BindingContext.X
                // reaches the page's context rather than the person item.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: searchPage));
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, parameterPath);
                return tap;
            }

            private static Grid CreateIcon(string file, LayoutOptions options)
            {
                // The height of 12 matches the 12-wide icon column used by the phone and time
                // rows; Aspect.Fill stretches the image to fill that box.
                var iconContainer = new Grid { HeightRequest = 12 };
                Grid.SetColumn(iconContainer, 0);
                iconContainer.Children.Add(new CachedImage
                {
                    Aspect = Aspect.Fill,
                    VerticalOptions = options,
                    HorizontalOptions = options,
                    Source = ImageSource.FromFile(file),
                    RetryCount = 0
                });
                return iconContainer;
            }

            private Grid CreatePhoneRow(int row, string path, string icon, LayoutOptions iconOptions, SearchPage searchPage)
            {
                var container = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
                Grid.SetRow(container, row);
                Grid.SetColumn(container, 1);
                BindVisibility(container, path);
                container.GestureRecognizers.Add(CreateTap(searchPage, "BindingContext.PhoneTapCommand", path));
                // Column 0 holds the icon and column 1 the number; the third auto column receives
                // no child.
                container.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(12) });
                container.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                container.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                container.Children.Add(CreateIcon(icon, iconOptions));
                var numberLabel = CreateGrayLabel<UnderlineLabel>(path);
                Grid.SetColumn(numberLabel, 1);
                container.Children.Add(numberLabel);
                return container;
            }
        }
    }
}
