/*
 * Builds the template for each person row in a list. Each time a cell is created, the factory lays
 * out a four-column grid holding a round profile photo, a stack of name, department, workplace and
 * country labels, a forward arrow and a thin separator. Every visible value is bound to the row's
 * data item (UrlPhoto, Name, ChainDepartment, Workplace, Country, HeightRequest). Colors and font
 * sizes come from dynamic resources, so they follow resource changes. Two copies of the photo
 * share one cell, and the app theme decides which one is shown.
 */
using Xamarin.Forms;
using System;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.InStories.Services;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.InStories.Services;
using FFImageLoading.Forms;
using Brarovo.Solrivik.InStories.ContentViews;

namespace Brarovo.Solrivik.InStories.Pages
{
    public partial class ISSearchPage
    {
        /// <summary>
        /// Returns a template rather than a view; the lambda runs once per created cell, so every
        /// row gets its own grid, controls and name scope.
        /// </summary>
        private DataTemplate LoadDataTemplate()
        {
            return new DataTemplate(() =>
            {
                // The 24-unit side margins are taken first, and the star columns split the
                // remaining width.
                var grd = new Grid()
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    Margin = new Thickness(24, 0),
                    RowDefinitions =
                    {
                        new RowDefinition()
                        {
                            // Rows 0 and 2 are fixed 12-unit padding; row 1 sizes to its tallest
                            // child, either the photo or the text stack.
                            Height = new GridLength(12, GridUnitType.Absolute)
                        },
                        new RowDefinition()
                        {
                            Height = new GridLength(1, GridUnitType.Auto)
                        },
                        new RowDefinition()
                        {
                            Height = new GridLength(12, GridUnitType.Absolute)
                        }
                    },

                    ColumnDefinitions =
                    {
                        new ColumnDefinition()
                        {
                            // The star weights total 327 (40+16+241+30), so a 375-wide cell minus
                            // 48 of margin leaves 327, giving columns of exactly 40, 16, 241 and
                            // 30 units. Column 1 holds nothing and acts as a gap between the photo
                            // and the text.
                            Width = new GridLength(40, GridUnitType.Star)
                        },
                        new ColumnDefinition()
                        {
                            Width = new GridLength(16, GridUnitType.Star)
                        },
                        new ColumnDefinition()
                        {
                            Width = new GridLength(241, GridUnitType.Star)
                        },
                        new ColumnDefinition()
                        {
                            Width = new GridLength(30, GridUnitType.Star)
                        }

                    }
                };

                // Each cell gets its own scope because every row registers the same name, and a
                // single scope cannot hold that name twice.
                var nameScope = new NameScope();
                NameScope.SetNameScope(grd, nameScope);

                // Both the minimum and the requested height follow the item's HeightRequest, so
                // the row cannot shrink below the value the data asks for.
                grd.SetBinding(VisualElement.MinimumHeightRequestProperty, new Binding("HeightRequest"));
                grd.SetBinding(VisualElement.HeightRequestProperty, new Binding("HeightRequest"));

                // Light-theme photo: downsampled to 60 device-independent units wide, cropped to a
                // circle, retried up to twice on failure, and shown with a placeholder while it
                // loads.
                var imgLeft = new CachedImage()
                {
                    RetryCount = 2,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    DownsampleWidth = 60,
                    DownsampleUseDipUnits = true,
                    LoadingPlaceholder = "ic_profile_small.png",
                    Transformations = {
                            new FFImageLoading.Transformations.CircleTransformation ()
                        }
                };
                Grid.SetRow(imgLeft, 1);
                Grid.SetColumn(imgLeft, 0);
                imgLeft.SetBinding(CachedImage.SourceProperty, new Binding("UrlPhoto"));
                // Shown only under the light theme; imgRight below is its dark-theme twin in the
                // same grid cell, so one photo shows at a time.
                imgLeft.SetOnAppTheme(VisualElement.IsVisibleProperty, true, false);

                var imgRight = new CachedImage()
                {
                    RetryCount = 2,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    DownsampleWidth = 60,
                    DownsampleUseDipUnits = true,
                    LoadingPlaceholder = "ic_profile_small_white.png",
                    Transformations = {
                            new FFImageLoading.Transformations.CircleTransformation ()
                        }
                };
                Grid.SetRow(imgRight, 1);
                Grid.SetColumn(imgRight, 0);
                imgRight.SetBinding(CachedImage.SourceProperty, new Binding("UrlPhoto"));
                // The inverse of imgLeft: hidden in light, visible in dark. Both bind the same
                // UrlPhoto; only the placeholder differs.
                imgRight.SetOnAppTheme(VisualElement.IsVisibleProperty, false, true);

                grd.Children.Add(imgLeft);
                grd.Children.Add(imgRight);

                var lblName = new InStoriesLabelBold()
                {
                    VerticalOptions = LayoutOptions.Start,
                };
                lblName.SetDynamicResource(Label.TextColorProperty, "SecondaryColor");
                // All four text lines pass through StringCaseConverter with parameter c, so a
                // change to how that converter handles c alters every line.
                lblName.SetBinding(Label.TextProperty, new Binding("Name"){ Converter = new StringCaseConverter(), ConverterParameter = "c"});
                lblName.SetDynamicResource(Label.FontSizeProperty, "16MonumentGroteskSize");

                // The three detail lines share the light font, the same size and the gray color;
                // only the name uses the bold label and the secondary color.
                var lblChainDepartment = new InStoriesLabel()
                {
                    VerticalOptions = LayoutOptions.End,
                };
                lblChainDepartment.SetDynamicResource(Label.FontFamilyProperty, "ABCMonumentGroteskLight");
                lblChainDepartment.SetBinding(Label.TextProperty, new Binding("ChainDepartment"){ Converter = new StringCaseConverter(), ConverterParameter = "c"});
                lblChainDepartment.SetDynamicResource(Label.FontSizeProperty, "16MonumentGroteskSize");
                lblChainDepartment.SetDynamicResource(Label.TextColorProperty, "GrayColor");

                var lblWorkplace = new InStoriesLabel()
                {
                    VerticalOptions = LayoutOptions.End,
                };
                lblWorkplace.SetDynamicResource(Label.FontFamilyProperty, "ABCMonumentGroteskLight");
                lblWorkplace.SetBinding(Label.TextProperty, new Binding("Workplace"){ Converter = new StringCaseConverter(), ConverterParameter = "c"});
                lblWorkplace.SetDynamicResource(Label.FontSizeProperty, "16MonumentGroteskSize");
                lblWorkplace.SetDynamicResource(Label.TextColorProperty, "GrayColor");

                var lblCountry = new InStoriesLabel()
                {
                    VerticalOptions = LayoutOptions.End,
                };
                lblCountry.SetDynamicResource(Label.FontFamilyProperty, "ABCMonumentGroteskLight");
                lblCountry.SetBinding(Label.TextProperty, new Binding("Country"){ Converter = new StringCaseConverter(), ConverterParameter = "c"});
                lblCountry.SetDynamicResource(Label.FontSizeProperty, "16MonumentGroteskSize");
                lblCountry.SetDynamicResource(Label.TextColorProperty, "GrayColor");

                // Lines are stacked top to bottom with 6 units between them, and the StyleId
                // matches the name registered in the cell's scope below.
                var stkNameResults = new StackLayout()
				{
					Orientation = StackOrientation.Vertical,
					Spacing = 6,
					StyleId = "cellTextGrid",
					Children =
					{
						lblName,
						lblChainDepartment,
						lblWorkplace,
						lblCountry
					}
				};
                Grid.SetRow(stkNameResults, 1);
                Grid.SetColumn(stkNameResults, 2);
                ((INameScope)nameScope).RegisterName("cellTextGrid", stkNameResults);

                var imgNext = new InetIcon()
                {
                    HeightRequest = 12,
                    WidthRequest = 12,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center,
                    Source = "ic_next_black"
                };
                // Spanning all three rows centers the arrow on the whole row, padding included,
                // while End keeps it at the right edge of the last column.
                Grid.SetRowSpan(imgNext, 3);
                Grid.SetColumn(imgNext, 3);

                grd.Children.Add(stkNameResults);
                grd.Children.Add(imgNext);

                // The separator is 1 unit high, pinned to the bottom of padding row 2 and
                // stretched across all four columns.
                var bx = new BoxView()
                {
                    HeightRequest = 1,
                    VerticalOptions = LayoutOptions.End
                };
                Grid.SetRow(bx, 2);
                Grid.SetColumnSpan(bx, 4);
                bx.SetDynamicResource(VisualElement.BackgroundColorProperty, "SecondaryColor");
                // Opacity is 0.06 under the light theme and 0.5 under the dark one, so the same
                // SecondaryColor reads as a faint line in both.
                bx.SetOnAppTheme(VisualElement.OpacityProperty, 0.06, .5);
                grd.Children.Add(bx);

                return grd;
            });
        }
    }
}
