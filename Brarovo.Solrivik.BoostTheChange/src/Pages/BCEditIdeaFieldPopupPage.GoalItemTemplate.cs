/*
 * Builds, in code, the view for one goal row of a list: a grid holding the goal image, its title,
 * a square checkbox, and a one-unit separator line below. Data triggers on the item's IsChecked
 * value switch the row background, the checkbox fill and the check image, so the visuals follow
 * the bound item with no code-behind. Tapping the checkbox runs GoalSelectedCommand from the
 * page's binding context with the row's item as the parameter. FindResource looks up colours among
 * the elements in parentValues and then the application, so parentValues must be set before
 * LoadDataTemplate is called.
 */
using System.Linq;
using FFImageLoading.Forms;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Controls;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public partial class BCEditIdeaFieldPopupPage : PopupPage, IClosable
    {
        private sealed partial class GoalItemTemplate
        {
            /// <summary>
            /// Objects from the enclosing scope; both LoadDataTemplate and FindResource read it,
            /// and LINQ's OfType throws if it is null.
            /// </summary>
            internal object[] parentValues;

            /// <summary>
            /// Creates a fresh grid on each call; the returned object is the root view for one
            /// item, and every binding in it resolves against that item except the tap command.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // The first popup page among parentValues, used only as the source of the tap
                // command binding.
                var page = parentValues.OfType<BCEditIdeaFieldPopupPage>().FirstOrDefault();

                // Row 0 sizes to its content and row 1 is a fixed one-unit line for the separator;
                // the star middle column takes whatever width the two auto columns leave. The
                // negative top margin pulls each row 5 units up into the one above.
                var grid = new Grid
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    Margin = new Thickness(0, -5, 0, 0),
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = new GridLength(1) }
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto }
                    },
                    Triggers =
                    {
                        new DataTrigger(typeof(Grid))
                        {
                            // Checked rows get the ColorGrayBoost background; unchecked rows are
                            // transparent.
                            Binding = new Binding("IsChecked"),
                            Value = "true",
                            Setters =
                            {
                                new Setter
                                {
                                    Property = VisualElement.BackgroundColorProperty,
                                    Value = FindResource("ColorGrayBoost")
                                }
                            }
                        },
                        new DataTrigger(typeof(Grid))
                        {
                            Binding = new Binding("IsChecked"),
                            Value = "false",
                            Setters =
                            {
                                new Setter
                                {
                                    Property = VisualElement.BackgroundColorProperty,
                                    Value = Color.Transparent
                                }
                            }
                        }
                    }
                };

                // With a horizontal margin of 12 and a vertical margin of 11, the 64-unit image
                // makes column 0 88 wide (64 + 2 × 12) and row 0 at least 86 tall (64 + 2 × 11).
                var goalImage = new CachedImage
                {
                    HeightRequest = 64,
                    WidthRequest = 64,
                    Margin = new Thickness(12, 11)
                };
                Grid.SetRow(goalImage, 0);
                Grid.SetColumn(goalImage, 0);
                // The image source comes from the item's GoalIcon.
                goalImage.SetBinding(CachedImage.SourceProperty, new Binding("GoalIcon"));
                grid.Children.Add(goalImage);

                // The cast to Color needs FindResource to return a Color for this key; if the
                // lookup returns null or another type, the cast throws.
                var titleLabel = new InetLabel
                {
                    Margin = new Thickness(0, 10),
                    HorizontalTextAlignment = TextAlignment.Start,
                    TextColor = (Color)FindResource("ColorWhiteBoostTheChange"),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(titleLabel, 0);
                Grid.SetColumn(titleLabel, 1);
                titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
                // Dynamic resources, unlike the fixed text colour above, are re-applied if these
                // keys change in the resources later.
                titleLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZaraLt");
                titleLabel.SetDynamicResource(Label.FontSizeProperty, "14HelveticaSize");
                grid.Children.Add(titleLabel);

                // Sits inside the checkbox border; its image is set only by the two triggers
                // below, following IsChecked.
                var checkIcon = new InetIcon
                {
                    ThemeIsApplied = false,
                    Margin = new Thickness(1.2),
                    Triggers =
                    {
                        new DataTrigger(typeof(InetIcon))
                        {
                            Binding = new Binding("IsChecked"),
                            Value = "true",
                            Setters =
                            {
                                new Setter
                                {
                                    Property = Image.SourceProperty,
                                    Value = new Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("ic_checkbox_checked_bc_black.png")
                                }
                            }
                        },
                        new DataTrigger(typeof(InetIcon))
                        {
                            Binding = new Binding("IsChecked"),
                            Value = "false",
                            Setters =
                            {
                                new Setter
                                {
                                    Property = Image.SourceProperty,
                                    Value = new Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("")
                                }
                            }
                        }
                    }
                };

                // A 16 × 16 square with a 12-unit margin, which makes column 2 40 wide (16 + 2 ×
                // 12). It is filled with the same colour as its border when checked, so the check
                // image shows on a solid square.
                var checkBorder = new Border
                {
                    Margin = new Thickness(12),
                    HeightRequest = 16,
                    WidthRequest = 16,
                    CornerRadius = 0,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    BorderWidth = 1,
                    BorderColor = (Color)FindResource("ColorWhiteBoostTheChange"),
                    Triggers =
                    {
                        new DataTrigger(typeof(Border))
                        {
                            Binding = new Binding("IsChecked"),
                            Value = "true",
                            Setters =
                            {
                                new Setter
                                {
                                    Property = VisualElement.BackgroundColorProperty,
                                    Value = FindResource("ColorWhiteBoostTheChange")
                                }
                            }
                        },
                        new DataTrigger(typeof(Border))
                        {
                            Binding = new Binding("IsChecked"),
                            Value = "false",
                            Setters =
                            {
                                new Setter
                                {
                                    Property = VisualElement.BackgroundColorProperty,
                                    Value = Color.Transparent
                                }
                            }
                        }
                    },
                    Content = checkIcon
                };
                Grid.SetRow(checkBorder, 0);
                Grid.SetColumn(checkBorder, 2);

                // The gesture is attached only to the checkbox border, so taps elsewhere on the
                // row do not run the command.
                var tapGesture = new TapGestureRecognizer();
                // The path goes through the page's BindingContext, so the command is taken from
                // the page's view model rather than from the row item.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.GoalSelectedCommand", source: page));
                // The "." path passes the row's whole binding context, the goal item itself, as
                // the command parameter.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                checkBorder.GestureRecognizers.Add(tapGesture);
                grid.Children.Add(checkBorder);

                var separator = new BoxView
                {
                    BackgroundColor = (Color)FindResource("ColorIndicatorBoostTheChange")
                };
                // Row 1 is one unit tall, and spanning all three columns draws the line across the
                // full width.
                Grid.SetRow(separator, 1);
                Grid.SetColumnSpan(separator, 3);
                grid.Children.Add(separator);

                return grid;
            }

            /// <summary>
            /// Looks the key up in the resources of each element among parentValues, in their order,
            /// and then in the application resources. Returns null when nothing matches.
            /// </summary>
            private object FindResource(string key)
            {
                // Elements that are not VisualElements are skipped; the first element holding the
                // key wins, so earlier entries shadow later ones and the application.
                foreach (var provider in parentValues.OfType<VisualElement>())
                {
                    if (provider.Resources != null && provider.Resources.TryGetValue(key, out var value))
                        return value;
                }

                // The null check guards the case where no application instance exists yet.
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                    return appValue;

                return null;
            }
        }
    }
}
