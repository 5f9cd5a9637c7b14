/*
 * Builds the look of each search result as a Xamarin.Forms DataTemplate whose factory creates a
 * fresh two-row grid per item: a picture area on top and a text block below. The image and labels
 * bind to the item's UrlImage, CreateDate, DecodedTitle and DecodedSummary, so items must expose
 * those names. Colors, styles and a font are read from Application.Current.Resources each time a
 * view is built, so those keys must already exist there.
 */
using FFImageLoading.Forms;
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// Defines the <see cref="SearchPage" />.
    /// </summary>
	public partial class SearchPage : SearchPageXaml
    {
        #region Templates

        /// <summary>
        /// Defines the template of a search result.
        /// </summary>
        public DataTemplate LoadDataTemplate()
        {
        // The factory runs once per shown item, so every result gets its own controls; one view
        // instance can only have one parent.
        return new DataTemplate(() =>
                    {
                        // Both rows are Auto, so the cell's height is the picture height plus the
                        // measured text height, and zero spacing keeps the two parts touching.
                        var grid = new Grid
                        {
                            RowSpacing = 0,
                            RowDefinitions =
                            {
                                new RowDefinition {Height=GridLength.Auto},
                                new RowDefinition {Height=GridLength.Auto}
                            }
                        };

                        // OnIdiom picks the height from the device type: 180 on a phone, 500 on a
                        // tablet.
                        var gridImage = new Grid
                        {
                            
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            HeightRequest = new OnIdiom<double>
                            {
                                Phone = 180,
                                Tablet = 500
                            },
                        };

                        // Added before the image in the same cell, so the image draws over it;
                        // while the transparent loading placeholder is showing, this colored frame
                        // is what the user sees.
                        gridImage.Children.Add(new Border
                        {
                            BorderWidth = 2,
                            BorderColor = (Color)Application.Current.Resources["ColorPlaceholderInet"],
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                        }, 0, 0);

                // AspectFill scales the picture to cover the whole 180 or 500 high area, cropping
                // whatever overflows instead of leaving bars.
                var image = new CachedImage
                {
                    StyleId = "Image",
                    Aspect = Aspect.AspectFill,
                    LoadingPlaceholder = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("transparent_pixel.png"),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = new OnIdiom<double>
                    {
                        Phone = 180,
                        Tablet = 500
                    }
                };
                image.SetBinding(CachedImage.SourceProperty, "UrlImage");

                // With no row or column given, the image lands in cell 0,0, stacked over the
                // border.
                gridImage.Children.Add(image);

                grid.Children.Add(gridImage, 0, 0);

                // Padding of 12 left and right and 10 top and bottom insets the text from the
                // white background's edges.
                var textGrid = new Grid
                {
                    Padding = new Thickness(12, 10),
                    BackgroundColor = Color.White,
                    RowSpacing = 0,
                    RowDefinitions =
                            {
                                new RowDefinition {Height=GridLength.Auto},
                                new RowDefinition {Height=GridLength.Auto},
                                new RowDefinition {Height = GridLength.Auto},
                                new RowDefinition {Height = GridLength.Auto}
                            }
                };

                var date = new InetLabel
                {
                    StyleId = "Date",
                    HorizontalOptions = LayoutOptions.Center,
                    Style = Application.Current.Resources["LightDateStyleInet"] as Style,
                    Margin=new Thickness(10,4,10,0)
                };
                // No converter or format string is given, so the date shows as the default text of
                // the CreateDate value.
                date.SetBinding(Label.TextProperty, "CreateDate");
                textGrid.Children.Add(date, 0, 0);

                var title = new InetLabel
                {
                    StyleId = "Title",
                    HorizontalOptions = LayoutOptions.Center,
                    Style = Application.Current.Resources["TitleLabelStyleInet"] as Style,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Margin=new Thickness(10,5,10,0)
                };
                title.SetBinding(Label.TextProperty, "DecodedTitle");
                // Set after the style, and a dynamic resource outranks style setters, so this
                // serif font wins and follows later changes to the resource.
                title.SetDynamicResource(Label.FontFamilyProperty, "SerifBoldFontFamilyName");
                textGrid.Children.Add(title, 0, 1);

                var inlet = new InetLabel
                {
                    StyleId = "Inlet",
                    HorizontalOptions = LayoutOptions.Center,
                    Style = Application.Current.Resources["LightLabelSubtitleStyleInet"] as Style,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Margin=new Thickness(10,5)
                };
                // TailTruncation cuts summaries that are too long with an ellipsis at the end
                // rather than growing the cell.
                inlet.SetBinding(Label.TextProperty, "DecodedSummary");
                textGrid.Children.Add(inlet, 0, 2);

                // The text block goes in row 1, directly under the picture.
                grid.Children.Add(textGrid, 0, 1);

                return grid;});
        }
        #endregion
    }
}
