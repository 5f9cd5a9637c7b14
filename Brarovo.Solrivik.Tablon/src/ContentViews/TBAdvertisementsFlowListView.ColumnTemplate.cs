/*
 * Builds, in code, the cell layout for a flow list of advertisements. The constructor points the
 * list's binding context at this view, then gives the list a template factory that builds each
 * cell. Each cell has an image area with a done-deal overlay and a type banner, a row with either
 * the price or the title plus two favorite icons, and a footer description. Bindings without a
 * source resolve against the cell's item, such as Id, Image, DoneDeal and Price. The three command
 * bindings use this view as their source and pass the item's Id as the parameter.
 */
using System;
using FFImageLoading.Forms;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Converter;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Brarovo.Solrivik.Tablon.ContentViews
{
    public partial class TBAdvertisementsFlowListView : ContentView
    {
        public TBAdvertisementsFlowListView ()
        {
            // Must run before the next line, because it creates the named FlowListView element;
            // touching that field earlier would throw a null reference.
            InitializeComponent ();

            // The list binds to this view's properties, which the hosting page binds to its view
            // model.
            FlowListView.BindingContext = this;

            // The list calls this factory for each cell it creates, so every cell gets its own
            // fresh views; the lambda captures this for the command bindings.
            FlowListView.FlowColumnTemplate = new DataTemplate(()=> 
            {
                StackLayout mainLayout = new StackLayout { Margin = new Thickness(5, 10, 5, 15) };

                // Each cell gets its own name scope, so registering "Image" once per cell does not
                // collide with the same name in other cells.
                NameScope nameScope = new NameScope();
                NameScope.SetNameScope(mainLayout, nameScope);

                //// Advertisement Image
                RelativeLayout containerLayout = new RelativeLayout();
                // Tags the container with the item's Id as its ClassId.
                containerLayout.SetBinding(Element.ClassIdProperty, new Binding("Id"));

                TapGestureRecognizer adsTapGestureRecognizer = new TapGestureRecognizer();
                // The command comes from this view rather than the item, while the parameter on
                // the next line is the tapped item's Id.
                adsTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("AdvertisementTappedCommand", source: this));
                adsTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Id"));
                containerLayout.GestureRecognizers.Add(adsTapGestureRecognizer);

                // Shows a transparent placeholder while loading and a fallback picture on error,
                // and fills a fixed 150-high box by cropping (AspectFill).
                CachedImage advertisementImage = new CachedImage
                {
                    LoadingPlaceholder = "transparent_pixel.png",
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    DownsampleToViewSize = true,
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 150,
                    ErrorPlaceholder = "no_photo.png",
                    StyleId = "Image",
                };
                ((INameScope)nameScope).RegisterName("Image", advertisementImage);
                advertisementImage.SetBinding(CachedImage.SourceProperty, new Binding("Image"));
                // A RelativeLayout child otherwise keeps its requested size, so this stretches the
                // image to the container's full width.
                RelativeLayout.SetWidthConstraint(advertisementImage, Constraint.RelativeToParent((relativeLayout) => {
                    return relativeLayout.Width;
                }));
                // With zero retries, a failed download goes straight to the error placeholder.
                advertisementImage.RetryCount = 0;
                ((System.Collections.Generic.ICollection<View>)containerLayout.Children).Add(advertisementImage);

                // Children added later draw on top, so this white, mostly opaque band added after
                // the image dims it to the same 150 height whenever the item is a done deal.
                TablonLabel doneDealOverlay = new TablonLabel
                {
                    Opacity = 0.86,
                    BackgroundColor = Color.White,
                    HeightRequest = 150,
                };
                doneDealOverlay.SetBinding(VisualElement.IsVisibleProperty, new Binding("DoneDeal"));
                RelativeLayout.SetWidthConstraint(doneDealOverlay, Constraint.RelativeToParent((parent) =>
                {
                    return parent.Width;
                }));
                ((System.Collections.Generic.ICollection<View>)containerLayout.Children).Add(doneDealOverlay);

                // The done-deal icon is added after the overlay so it sits above it; it shares the
                // overlay's DoneDeal visibility.
                CachedImage advertisementIconImage = new CachedImage
                {
                    Source = "icon_done_deal_on.png",
                    HeightRequest = 35,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Aspect = Aspect.AspectFit,
                };
                advertisementIconImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("DoneDeal"));

                RelativeLayout.SetWidthConstraint(advertisementIconImage, Constraint.RelativeToParent((parent) => 
                {
                    return parent.Width;
                }));
                // Places the icon's top at 40% of the container's height; with a 150-high
                // container it starts at 60, so the 35-high icon spans 60 to 95 around the middle.
                RelativeLayout.SetYConstraint(advertisementIconImage, Constraint.RelativeToParent((relativeLayout) => 
                {
                    return relativeLayout.Height * 0.4;
                }));

                ((System.Collections.Generic.ICollection<View>)containerLayout.Children).Add(advertisementIconImage);

                // Has no Y constraint, so this translucent band sits at the top of the image and
                // shows the item's Type over it.
                ContentView titleContent = new ContentView
                {
                    Opacity = 0.86,
                    BackgroundColor = Color.White
                };

                RelativeLayout.SetWidthConstraint(titleContent, Constraint.RelativeToParent((parent) =>
                {
                    return parent.Width;
                }));

                TablonLabel titleLabel = new TablonLabel()
                {
                    FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("14"),
                    HorizontalOptions = LayoutOptions.Center,
                };
                titleLabel.SetBinding(Label.TextProperty, new Binding("Type"));
                titleLabel.SetValue(LabelBase.ThemeIsAppliedProperty, false);

                titleContent.Content = titleLabel;
                ((System.Collections.Generic.ICollection<View>)containerLayout.Children).Add(titleContent);

                mainLayout.Children.Add(containerLayout);

                //Advertisement Title

                StackLayout contentSpacing = new StackLayout { Orientation = StackOrientation.Horizontal };
                // A headless layout is not rendered as its own native view, so it must not be
                // given a background or gesture recognizers.
                CompressedLayout.SetIsHeadless(contentSpacing, true);

                // This price row is bound to ContainsPrice; the title label further down uses the
                // inverse, so each cell shows exactly one of the two.
                StackLayout titleLayout = new StackLayout { Orientation = StackOrientation.Horizontal };

                //////// Prices
                
                #region Prices

                titleLayout.SetBinding(VisualElement.IsVisibleProperty, "ContainsPrice");

                // The Grid overlays two price-drop icon variants in one 14-high slot; the whole
                // slot shows only when the item's PriceDrop is true.
                Grid priceDropPositionLayout = new Grid();
                priceDropPositionLayout.HeightRequest = 14;
                priceDropPositionLayout.SetBinding(VisualElement.IsVisibleProperty, "PriceDrop");

                TablonIcon priceDropIcon = new TablonIcon 
                {
                    Source = "icon_price_drop.png",
                };
                // Visible only under the dark theme; the next icon covers the light theme, so one
                // of the pair shows at a time and they swap when the theme changes.
                priceDropIcon.SetOnAppTheme(VisualElement.IsVisibleProperty, light: false, dark: true);

                priceDropPositionLayout.Children.Add(priceDropIcon);

                TablonIcon priceDropIconPriceChange = new TablonIcon
                {
                    Source = "icon_price_drop.png",
                    ThemeIsApplied = false
                };
                priceDropIconPriceChange.SetOnAppTheme(VisualElement.IsVisibleProperty, light: true, dark: false);

                priceDropPositionLayout.Children.Add(priceDropIconPriceChange);
                titleLayout.Children.Add(priceDropPositionLayout);

                // Light-theme price uses the item's PriceTextColor; its dark-theme twin below
                // shows the same Price in fixed white.
                TablonLabelBold priceLabel = new TablonLabelBold();
                priceLabel.SetOnAppTheme(VisualElement.IsVisibleProperty, light: true, dark: false);
                priceLabel.SetBinding(Label.TextProperty, new Binding("Price"));
                priceLabel.SetBinding(Label.TextColorProperty, new Binding("PriceTextColor"));
                titleLayout.Children.Add(priceLabel);

                TablonLabelBold priceLabelPriceChange = new TablonLabelBold();
                priceLabelPriceChange.SetOnAppTheme(VisualElement.IsVisibleProperty, light: false, dark: true);
                priceLabelPriceChange.SetBinding(Label.TextProperty, new Binding("Price"));
                priceLabelPriceChange.SetValue(Label.TextColorProperty, Color.White);
                titleLayout.Children.Add(priceLabelPriceChange);

                // Despite its name, this label shows the item's Currency, paired with a white
                // dark-theme twin just like the price labels.
                TablonLabelBold priceDropLabel = new TablonLabelBold();
                priceDropLabel.SetOnAppTheme(VisualElement.IsVisibleProperty, light: true, dark: false);
                priceDropLabel.SetBinding(Label.TextProperty, new Binding("Currency"));
                priceDropLabel.SetBinding(Label.TextColorProperty, new Binding("PriceTextColor"));
                titleLayout.Children.Add(priceDropLabel);

                TablonLabelBold priceDropLabelPriceChange = new TablonLabelBold();
                priceDropLabelPriceChange.SetOnAppTheme(VisualElement.IsVisibleProperty, light: false, dark: true);
                priceDropLabelPriceChange.SetBinding(Label.TextProperty, new Binding("Currency"));
                priceDropLabelPriceChange.SetValue(Label.TextColorProperty, Color.White);
                titleLayout.Children.Add(priceDropLabelPriceChange);

                #endregion

                contentSpacing.Children.Add(titleLayout);

                TablonLabelBold advertisementTitleLabel = new TablonLabelBold ()
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                };
                // Shown only when the item has no price, keeping this label and the price row
                // mutually exclusive.
                advertisementTitleLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding(path: "ContainsPrice",
                                                                        converter: new InverseBooleanConverter()));
                advertisementTitleLabel.SetBinding(Label.TextProperty, new Binding("AdvertisementTitle"));
                // The color follows the SecondaryColor resource and updates if that resource
                // changes.
                advertisementTitleLabel.SetDynamicResource(Label.TextColorProperty, "SecondaryColor");
                contentSpacing.Children.Add(advertisementTitleLabel);

                // EndAndExpand pushes the favorite icons to the far end of the horizontal row.
                TablonIcon favorite = new TablonIcon
                {
                    Source = "icon_favorite.png",
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                };
                // Shown when FavoriteIconVisible is true; tapping sends the item's Id to this
                // view's FavoriteCommand.
                favorite.SetBinding(VisualElement.IsVisibleProperty, new Binding(path: "FavoriteIconVisible"));

                TapGestureRecognizer favoriteTapGestureRecognizer = new TapGestureRecognizer();
                favoriteTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("FavoriteCommand",
                                                                                                     source: this));
                favoriteTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Id"));
                favorite.GestureRecognizers.Add(favoriteTapGestureRecognizer);
                favorite.HeightRequest = 16;
                favorite.WidthRequest = 16;

                contentSpacing.Children.Add(favorite);

                /// Favorite Maintain Icon
                TablonIcon favoriteMaintain = new TablonIcon
                {
                    Source = "icon_favorite_active.png",
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                };
                // Tags the active-favorite icon with the item's Id as its ClassId.
                favoriteMaintain.SetBinding(Element.ClassIdProperty, new Binding("Id"));

                // The inverse of the icon above, so exactly one favorite icon shows; this one
                // sends the Id to UnFavoriteCommand.
                favoriteMaintain.SetBinding(VisualElement.IsVisibleProperty, new Binding(path: "FavoriteIconVisible", converter: new InverseBooleanConverter()));
                favoriteMaintain.HeightRequest = 16;
                favoriteMaintain.WidthRequest = 16;
                TapGestureRecognizer favoriteMaintainTapGestureRecognizer = new TapGestureRecognizer();
                favoriteMaintainTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("UnFavoriteCommand",
                                                                                                     source: this));
                favoriteMaintainTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Id"));
                favoriteMaintain.GestureRecognizers.Add(favoriteMaintainTapGestureRecognizer);
                contentSpacing.Children.Add(favoriteMaintain);

                mainLayout.Children.Add(contentSpacing);
                
                /// FooterDescription advertisement
                TablonLabel footerDescription = new TablonLabel
                {
                    HeightRequest = 48.0,
                    LineBreakMode = LineBreakMode.TailTruncation,
                };
                // Sets the attached Lines value to 2 for the footer, which truncates at the tail
                // within a fixed 48 height.
                footerDescription.SetValue(MultiLineLabel.LinesProperty, 2);
                footerDescription.SetBinding(Label.TextProperty, new Binding(path: "FooterDescription"));
                footerDescription.SetDynamicResource(Label.TextColorProperty, "SecondaryColor");
                mainLayout.Children.Add(footerDescription);

                // The stack returned here is the cell root and carries the name scope set at the
                // start.
                return mainLayout;
            });
        }
    }
}
