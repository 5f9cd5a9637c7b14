/*
 * Builds the visual tree for one article item in the home page's data template: a full-width image
 * with a centered subtitle, title and framed button label drawn over it. Each element binds to the
 * item's own properties, while the tap command binds to the page's BindingContext, which
 * FindReference locates by name through parentValues. The finished grid gets its own name scope so
 * "BorderButton" can be looked up inside each templated item.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Brarovo.Solrivik.ContentViews;
using Brarovo.Solrivik.Comun.Controls;
using FFImageLoading.Forms;
using Xamarin.Forms.Xaml;
using Microsoft.AppCenter.Crashes;
using Rg.Plugins.Popup.Services;
using Brarovo.Solrivik.Comun.Localization;

namespace Brarovo.Solrivik.Pages
{
    public partial class JoinLifeHomePage : JoinLifeHomePageXaml
    {
        private sealed partial class ArticleTemplate
        {
            internal object LoadDataTemplate()
            {
                // The command comes from the page's view model rather than the item, and the "."
                // binding passes the tapped item itself as the command parameter.
                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.OnArticleTappedCommand", source: FindReference("thisJoinLifeHomePage")));
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                // Both placeholders use the same image, so the cell shows nothing while the image
                // loads or after it fails. RetryCount 0 means a failed download is not retried.
                var image = new CachedImage
                {
                    LoadingPlaceholder = (ImageSource) new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("transparent_pixel.png"),
                    ErrorPlaceholder = (ImageSource) new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("transparent_pixel.png"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Aspect = Aspect.AspectFill,
                    RetryCount = 0
                };
                // Binds to a nested path, so an item whose MediaItem is null simply shows no
                // image.
                image.SetBinding(CachedImage.SourceProperty, "MediaItem.ImageUrl");

                var subtitleLabel = new InetLabel
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.End,
                    TextColor = Color.White
                };
                // The subtitle sits in row 0 aligned to its bottom and the title in row 1 aligned
                // to its top, so the two texts meet at the row boundary.
                Grid.SetRow(subtitleLabel, 0);
                subtitleLabel.SetBinding(Label.TextProperty, "Subtitle");
                // Font family and size come from resource keys as dynamic resources, so they
                // follow changes to the resource dictionary at run time.
                subtitleLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZaraMdCn");
                subtitleLabel.SetDynamicResource(Label.FontSizeProperty, "14HelveticaSize");

                var titleLabel = new InetLabel
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Start,
                    TextColor = Color.White
                };
                Grid.SetRow(titleLabel, 1);
                titleLabel.SetBinding(Label.TextProperty, "Title");
                titleLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZaraMdCn");
                titleLabel.SetDynamicResource(Label.FontSizeProperty, "21HelveticaSize");

                // The "button" is only a label inside a bordered container. Taps on it reach the
                // outer grid's recognizer, not a button of its own.
                var buttonLabel = new InetLabel
                {
                    Margin = new Thickness(20, 0),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.White
                };
                buttonLabel.SetBinding(Label.TextProperty, "Button");
                buttonLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZaraMdCn");
                buttonLabel.SetDynamicResource(Label.FontSizeProperty, "14HelveticaSize");

                var borderButton = new Border
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    BorderColor = Color.White,
                    BorderWidth = 1,
                    Padding = new Thickness(0, 4),
                    Content = buttonLabel
                };
                Grid.SetRow(borderButton, 2);

                // Three auto-height rows each size to their content, and the whole text block is
                // centered vertically over the image.
                var textGrid = new Grid
                {
                    VerticalOptions = LayoutOptions.Center,
                    Padding = new Thickness(30, 20),
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    Children =
                    {
                        subtitleLabel,
                        titleLabel,
                        borderButton
                    }
                };

                // Neither child sets a row, so the image and the text grid share row 0 and
                // overlap, with the text drawn on top because it is added later. The 50-unit
                // bottom margin spaces consecutive items apart.
                var grid = new Grid
                {
                    RowSpacing = 0,
                    Margin = new Thickness(0, 0, 0, 50),
                    GestureRecognizers =
                    {
                        tapGestureRecognizer
                    },
                    Children =
                    {
                        image,
                        textGrid
                    }
                };

                // Each template instance gets a fresh name scope, so every item registers its own
                // "BorderButton" without clashing with other items.
                var nameScope = new NameScope();
                NameScope.SetNameScope(grid, nameScope);
                ((INameScope) nameScope).RegisterName("BorderButton", borderButton);
                // The StyleId is only filled in when none has been assigned yet, so an existing
                // value is kept.
                if (borderButton.StyleId == null)
                {
                    borderButton.StyleId = "BorderButton";
                }

                return grid;
            }

            private object FindReference(string name)
            {
                // Entries are checked in order and the first non-null match is returned. Entries
                // that are not bindable objects, or that have no name scope, are skipped.
                foreach (var parent in parentValues)
                {
                    if (parent is BindableObject bindable)
                    {
                        var found = NameScope.GetNameScope(bindable)?.FindByName(name);
                        if (found != null)
                        {
                            return found;
                        }
                    }
                }
                // Returns null when no scope knows the name.
                return null;
            }
        }
    }
}
