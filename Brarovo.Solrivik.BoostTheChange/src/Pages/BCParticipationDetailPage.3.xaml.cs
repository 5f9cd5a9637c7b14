/*
 * Runs the participation detail screen. It resizes the header image as the scroll view moves and
 * as card layouts change size, and it forwards button and tap events to commands on the
 * Participation held in BindingContext. It also builds in code a DataTemplate for a participation
 * card. Each handler returns silently when it finds no Participation, and reports caught
 * exceptions to ExceptionManager with the page constant and its own name. Template controls bind
 * either to the page's own context through source: this, for project-level values, or to the
 * item's context, for per-participation values.
 */
using System;
using System.Linq;
using FFImageLoading.Forms;
using Brarovo.Solrivik.BoostTheChange.Common;
using Brarovo.Solrivik.BoostTheChange.Common.Models;
using Brarovo.Solrivik.BoostTheChange.Common.Models.Entities;
using Brarovo.Solrivik.BoostTheChange.Common.Models.Entities.ExtendedEntities;
using Brarovo.Solrivik.BoostTheChange.Common.Resources;
using Brarovo.Solrivik.BoostTheChange.ContentViews.Toolbars;
using Brarovo.Solrivik.BoostTheChange.Pages.View;
using Brarovo.Solrivik.BoostTheChange.Services;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Brarovo.Solrivik.BoostTheChange.Common.Utils.Utils;
using Device = Xamarin.Forms.Device;
using Span = Xamarin.Forms.Span;
using XamarinUtils = Brarovo.Solrivik.BoostTheChange.Common.Utils.XamarinUtils;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public partial class BCParticipationDetailPage
    {
        /// <summary>
        /// Shrinks the header as the user scrolls. Example: page height 800, top margin 0, scroll
        /// view height 600, last child at Y 400. Then diff = min(800-20-(600-400-10), 600) = 590,
        /// tot = 585 and yStep = 438.75. At ScrollY 60 the height is 220 - 60*4/3 = 140, clamped
        /// between 220-590+5 and 220, then scaled by points per pixel.
        /// </summary>
        private void ScrollViewScrolled(object sender, ScrolledEventArgs e)
        {
            var scrollView = sender as ScrollView;
            // Last() throws when there are no children; the null check only catches a last child
            // that is not a VisualElement.
            var lastOpened = scrollView.Children.Last() as VisualElement;
            if (lastOpened == null) return;
            var scrollLim = lastOpened.Bounds.Y;
            float diffAbsolute =
                (float)(App.Instance.MainPage.Height - App.Instance.MainPage.Margin.Top);
            float diff = (float)Math.Min(diffAbsolute - 20 - (scrollView.Bounds.Height - scrollLim - 10),
                diffAbsolute * 3 / 4);
            float tot = diff - 5; // 5 for border to top bar

            float yStep = tot * 3 / 4;
            // For any nonzero tot this works out to 4/3, so the height drops 4/3 units per unit
            // scrolled until ScrollY reaches yStep.
            float zoomStep = tot / yStep;
            const float h = 220;
            float height =
                (float) (Math.Min(
                    Math.Max(h - Math.Min(scrollView.ScrollY, yStep) * zoomStep, h - diff + 5), h) *
                          XamarinUtils.GetPointsPerPixel());
            imgParticipation.HeightRequest = height;

            // The header icon image is regenerated at the same computed height, so the image and
            // its container stay the same size.
            ImageSource source =
                ResourceUtils.ConvertCharacterToUriCachedImage(IconNames.IcHeaderImage, height);

            // The Source assignment is queued to the UI thread, because the scroll event may not
            // arrive there.
            Device.BeginInvokeOnMainThread(new Action(() =>
            {
                cachedImage.Source = source;
            }));
        }

        /// <summary>
        /// Starts SaveCommand without awaiting it. The catch therefore sees only exceptions thrown
        /// synchronously before the command's first await; faults in the returned task are not
        /// observed here.
        /// </summary>
        private void ButtonSendParticipationClicked(object sender, EventArgs e)
        {
            try
            {
                // The pattern variable reuses the type name Participation; inside this block it
                // refers to the bound instance.
                if (!(this.BindingContext is Participation Participation))
                {
                    return;
                }
                _ = Participation.SaveCommand.ExecuteAsync();
            }
            catch (Exception error)
            {
                _ = ExceptionManager.Instance.CapturaError(Constant.PAGE_PARTICIPATION_DETAIL,
                    "ButtonSendParticipationClicked", BCEnums.Severity.E1, error);
            }
        }

        /// <summary>
        /// Ignores the sender and sizes the page-level imgParticipation from the main page's
        /// dimensions. Every card template wires its stack to this handler, so any card resize
        /// recomputes the same page image.
        /// </summary>
        public void StackLayoutSizeChanged(object sender, EventArgs e)
        {
            // Define la relación de aspecto óptima para la pantalla
            const double optimalAspectRatio = 16.0 / 9.0; // 16:9

            // Calcula la relación de aspecto actual
            var currentWidth = (float)App.Instance.MainPage.Width;
            var currentHeight = (float)App.Instance.MainPage.Height;
            // The ratio is height over width. A zero width gives infinity or NaN, and neither
            // passes the threshold test, so the default of 300 is used.
            var currentAspectRatio = currentHeight / currentWidth;

            // Calcula la diferencia entre la relación de aspecto actual y la óptima
            var aspectRatioDifference = currentAspectRatio - optimalAspectRatio;
            // The branch runs only when height/width is below 16/9 - 0.1, about 1.678, i.e. the
            // screen is relatively wide.
            const double threshold = -0.1; // Umbral para considerar la relación de aspecto como demasiado larga

            // Ajusta la altura requerida en función de la diferencia de relación de aspecto
            if (aspectRatioDifference <
                threshold) // Solo si la relación de aspecto es demasiado larga
            {
                // Inside this branch aspectRatioDifference is already below -0.1, so the Max below
                // always yields -0.1. That makes the height 300 + 0.24 * currentHeight.
                const double maxThresholdDifference = -0.1; // Límite máximo de la diferencia
                // Example: 600x800 gives ratio 1.333 and difference -0.444, so the height is 300 +
                // 160 + 32 = 492. A 400x800 screen, with ratio 2.0, gets 300 instead.
                var adjustedHeight = 300 +
                                     (currentHeight * 0.2 -
                                      Math.Max(aspectRatioDifference, maxThresholdDifference) *
                                      currentHeight * 0.4);
                imgParticipation.HeightRequest = adjustedHeight;
            }
            else
            {
                imgParticipation.HeightRequest = 300; // Altura por defecto
            }
        }
        
        /// <summary>
        /// Unlike the send, media and photo handlers, this awaits the command, so the catch also
        /// covers failures raised after the command's first await. It is async void because it is
        /// an event handler.
        /// </summary>
        private async void DeleteParticipationClicked(object sender, EventArgs e)
        {
            try
            {
                if (!(BindingContext is Participation participation))
                {
                    return;
                }
                await participation.DeleteCommand.ExecuteAsync();
            }
            catch (Exception error)
            {
                await ExceptionManager.Instance.CapturaError(Constant.PAGE_PARTICIPATION_DETAIL,
                    "DeleteParticipationClicked", BCEnums.Severity.E1, error);
            }
        }

        /// <summary>
        /// Starts the photo capture command fire-and-forget; only synchronous throws reach the
        /// catch.
        /// </summary>
        private void ButtonComentPhotoClicked(object sender, EventArgs e)
        {
            try
            {
                if (!(BindingContext is Participation participation))
                {
                    return;
                }
                _ = participation.TakePicCommand.ExecuteAsync();
            }
            catch (Exception error)
            {
                _ = ExceptionManager.Instance.CapturaError(Constant.PAGE_PARTICIPATION_DETAIL,
                    "ButtonComentPhotoClicked", BCEnums.Severity.E1, error);
            }
        }

        /// <summary>
        /// Starts media deletion fire-and-forget under the same error-capture pattern as the other
        /// handlers.
        /// </summary>
        private void DeleteMediaClicked(object sender, EventArgs e)
        {
            try
            {
                if (!(BindingContext is Participation participation))
                {
                    return;
                }
                _ = participation.DeleteMediaCommand.ExecuteAsync();
            }
            catch (Exception error)
            {
                _ = ExceptionManager.Instance.CapturaError(Constant.PAGE_PARTICIPATION_DETAIL,
                    "DeleteMediaClicked", BCEnums.Severity.E1, error);
            }
        }
        
        
        /// <summary>
        /// Also wired from the card template. The sender's BindingContext is preferred, and the
        /// page's context is used only when the sender is not a BindableObject or its context is
        /// null.
        /// </summary>
        private void SeeMoreDescriptionClicked(object sender, EventArgs e)
        {
            try
            {
                // If the sender has a non-null context that is not a Participation, the method
                // returns without trying the page's context.
                if (!(((sender as BindableObject)?.BindingContext ?? BindingContext) is Participation participation))
                {
                    return;
                }
                // Runs synchronously, so any exception it throws is caught below.
                participation.SeeMoreLessDescriptionCommand.Execute();
            }
            catch (Exception error)
            {
                _ = ExceptionManager.Instance.CapturaError(Constant.PAGE_PARTICIPATION_DETAIL,
                    "SeeMoreDescriptionClicked", BCEnums.Severity.E1, error);
            }
        }
        
        /// <summary>
        /// Used by the translate tap recognizer in the card template; the sender is the recognizer,
        /// whose context is resolved first.
        /// </summary>
        private void TranslateEvidenceTapped(object sender, EventArgs e)
        {
            try
            {
                if (!(((sender as BindableObject)?.BindingContext ?? BindingContext) is Participation participation))
                {
                    return;
                }
                participation.TranslateEvidenceCommand.Execute();
            }
            catch (Exception error)
            {
                _ = ExceptionManager.Instance.CapturaError(Constant.PAGE_PARTICIPATION_DETAIL,
                    "TranslateEvidenceTapped", BCEnums.Severity.E1, error);
            }
        }

        /// <summary>
        /// Looks the key up in the page's own resources first, then in the application dictionary.
        /// A missing application key throws KeyNotFoundException, and a value of the wrong type
        /// throws InvalidCastException from the cast.
        /// </summary>
        private T GetResource<T>(string key)
        {
            if (Resources.TryGetValue(key, out var value))
            {
                return (T)value;
            }
            return (T)Application.Current.Resources[key];
        }

        /// <summary>
        /// The lambda runs once for each card created, so resources are resolved and handlers
        /// attached per instance rather than once when the template is made.
        /// </summary>
        private DataTemplate CreateParticipationTemplate()
        {
            return new DataTemplate(() =>
            {
                var white = GetResource<Color>("ColorWhiteBoostTheChange");
                var black = GetResource<Color>("ColorBlackBoostTheChange");
                var upperCaseConverter = GetResource<IValueConverter>("UpperCaseConverter");

                // TAG
                var tagLabel = new InetLabel
                {
                    HeightRequest = 12,
                    TextColor = white,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MaxLines = 1
                };
                // Bound through the page (source: this) rather than the item, so every card shows
                // the same project title in upper case.
                tagLabel.SetBinding(Label.TextProperty, new Binding("BindingContext.ProjectItem.Title",
                    converter: upperCaseConverter, source: this));
                // Dynamic resources let the font follow later changes to the resource
                // dictionaries.
                tagLabel.SetDynamicResource(Label.FontSizeProperty, "9HelveticaSize");
                tagLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorRoman");

                var tagFrame = new Frame
                {
                    CornerRadius = 0,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start,
                    HeightRequest = 20,
                    Padding = new Thickness(6, 0),
                    BackgroundColor = black,
                    HasShadow = false,
                    Margin = new Thickness(0, 0, 10, 0),
                    Content = tagLabel
                };
                // The tag border takes the color of the project's selected category, read from the
                // page's context.
                tagFrame.SetBinding(Frame.BorderColorProperty,
                    new Binding("BindingContext.ProjectItem.SelectedCategory.Color", source: this));

                // TRANSLATE
                var translateIcon = new InetIcon
                {
                    HorizontalOptions = LayoutOptions.End,
                    Source = "ic_translatable_bc_white",
                    HeightRequest = 19,
                    WidthRequest = 19,
                    ThemeIsApplied = false
                };
                var translateTap = new TapGestureRecognizer();
                // Reuses the page handler; inside it the sender is this recognizer, so the tapped
                // card's item is found first.
                translateTap.Tapped += TranslateEvidenceTapped;
                var translateGrid = new Grid { Padding = new Thickness(0, 0, 5, 0) };
                // Without a source, this path resolves against the card's own item.
                translateGrid.SetBinding(VisualElement.IsVisibleProperty, "Translatable");
                // Column 1 of the header: the tag sits in the star column 0, then come translate,
                // category and options.
                Grid.SetColumn(translateGrid, 1);
                translateGrid.GestureRecognizers.Add(translateTap);
                translateGrid.Children.Add(translateIcon);

                // CATEGORY
                var categoryImage = new CachedImage
                {
                    HorizontalOptions = LayoutOptions.End,
                    HeightRequest = 20,
                    WidthRequest = 20
                };
                Grid.SetColumn(categoryImage, 2);
                categoryImage.SetBinding(CachedImage.SourceProperty,
                    new Binding("BindingContext.ProjectItem.SelectedCategory.FilledImage", source: this));

                // OPTIONS
                var optionsTap = new TapGestureRecognizer();
                // The command comes from the page's context, while the parameter "." passes the
                // card's own item.
                optionsTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.ShowPickerCommand", source: this));
                optionsTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                var optionsIcon = new InetIcon
                {
                    HorizontalOptions = LayoutOptions.End,
                    HeightRequest = 24,
                    WidthRequest = 24,
                    ThemeIsApplied = false,
                    Source = "ic_bc_three_dots_bc_white"
                };
                // AuthorId is passed through the converter to decide whether the three-dots icon
                // shows on this card.
                optionsIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("AuthorId",
                    converter: GetResource<IValueConverter>("AuthorVisibilityConverter")));
                var optionsGrid = new Grid
                {
                    HorizontalOptions = LayoutOptions.End,
                    Padding = new Thickness(0, 0, 5, 0),
                    Margin = new Thickness(0, 0, -14, 0)
                };
                Grid.SetColumn(optionsGrid, 3);
                optionsGrid.GestureRecognizers.Add(optionsTap);
                optionsGrid.Children.Add(optionsIcon);

                // The star column gives the tag all leftover width, and its label truncates with
                // an ellipsis when the space is too narrow.
                var headerGrid = new Grid
                {
                    Margin = new Thickness(0, 16, 16, 0),
                    ColumnSpacing = 0,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Auto }
                    }
                };
                // tagFrame has no column set, so it lands in column 0.
                headerGrid.Children.Add(tagFrame);
                headerGrid.Children.Add(translateGrid);
                headerGrid.Children.Add(categoryImage);
                headerGrid.Children.Add(optionsGrid);

                // USER
                var userLabel = new InetLabel
                {
                    TextColor = white,
                    LineHeight = 1.28,
                    Margin = new Thickness(0, 7, 16, 0)
                };
                // The author name shown in upper case comes from the item's User value.
                userLabel.SetBinding(Label.TextProperty, new Binding("User", converter: upperCaseConverter));
                userLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorLt");
                userLabel.SetDynamicResource(Label.FontSizeProperty, "10HelveticaSize");

                // IMAGE
                var evidenceImage = new CachedImage
                {
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 187,
                    Margin = new Thickness(0, 18, 16, 0)
                };
                // The evidence photo fills a fixed 187-unit-high box, cropping when its aspect
                // differs.
                evidenceImage.SetBinding(CachedImage.SourceProperty, "ImageUrl");

                // DESCRIPTION
                InetLabel CreateDescriptionLabel(string textPath, string showsTranslation)
                {
                    var label = new InetLabel
                    {
                        TextColor = white,
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        VerticalOptions = LayoutOptions.StartAndExpand,
                        LineHeight = 1.25,
                        Margin = new Thickness(0, 16, 16, 0)
                    };
                    // Both description labels bind visibility to TranslatedDescription but pass
                    // opposite parameters, "false" and "true", so the converter can show one or
                    // the other for the same value.
                    label.SetBinding(VisualElement.IsVisibleProperty, new Binding("TranslatedDescription",
                        converter: GetResource<IValueConverter>("NullOrEmptyBooleanConverter"),
                        converterParameter: showsTranslation));
                    label.SetBinding(Label.TextProperty, textPath);
                    label.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorLt");
                    label.SetDynamicResource(Label.FontSizeProperty, "13HelveticaSize");
                    return label;
                }

                var contentStack = new StackLayout { Spacing = 0 };
                // Every card's stack feeds its size changes into StackLayoutSizeChanged, which
                // adjusts the page-level image.
                contentStack.SizeChanged += StackLayoutSizeChanged;
                contentStack.Children.Add(headerGrid);
                contentStack.Children.Add(userLabel);
                contentStack.Children.Add(evidenceImage);
                // The original description is added before the translated one; visibility, not
                // order, decides which one appears.
                contentStack.Children.Add(CreateDescriptionLabel("Description", "false"));
                contentStack.Children.Add(CreateDescriptionLabel("TranslatedDescription", "true"));

                // The scroll view keeps its scrollbar hidden.
                var scrollView = new ScrollView
                {
                    VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                    Content = contentStack
                };

                // SHADOW
                var shadow = new ContentView
                {
                    Margin = new Thickness(0, 80, 0, 0),
                    Background = new LinearGradientBrush
                    {
                        StartPoint = new Point(0.5, 0.8),
                        EndPoint = new Point(0.5, 1),
                        GradientStops =
                        {
                            new GradientStop { Color = GetResource<Color>("ColorBlackBoostTheChange00"), Offset = 0f },
                            new GradientStop { Color = black, Offset = 0.7f },
                            new GradientStop { Color = black, Offset = 1f }
                        }
                    }
                };
                // A transparent view that sits above the scroll view in the grid's stacking order.
                var shadow2 = new ContentView
                {
                    HeightRequest = 80,
                    Margin = new Thickness(0, 0, 80, 0),
                    BackgroundColor = Color.Transparent
                };

                // SEE MORE
                var seeMoreSpan = new Span { TextDecorations = TextDecorations.Underline };
                // The span binds to the item itself; the converter receives the item plus the
                // localized see_more text, which is resolved once when each card is built.
                seeMoreSpan.SetBinding(Span.TextProperty, new Binding(".", converter: upperCaseConverter,
                    converterParameter: ((IMarkupExtension)new TranslateExtension { Text = "see_more" }).ProvideValue(null)));
                var seeMoreTap = new TapGestureRecognizer();
                // The tap goes through SeeMoreDescriptionClicked, which finds the card's
                // Participation through the recognizer's context.
                seeMoreTap.Tapped += SeeMoreDescriptionClicked;
                var seeMoreLabel = new InetLabel
                {
                    Padding = new Thickness(0, 0, 0, 24),
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    TextColor = white,
                    FormattedText = new FormattedString { Spans = { seeMoreSpan } }
                };
                seeMoreLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorLt");
                seeMoreLabel.SetDynamicResource(Label.FontSizeProperty, "11HelveticaSize");
                seeMoreLabel.GestureRecognizers.Add(seeMoreTap);

                // All four children share the grid's single cell, so later ones draw over earlier
                // ones. The gradient covers the lower part of the scrolling content, and the
                // see-more label stays on top.
                var contentGrid = new Grid();
                contentGrid.Children.Add(scrollView);
                contentGrid.Children.Add(shadow);
                contentGrid.Children.Add(shadow2);
                contentGrid.Children.Add(seeMoreLabel);

                // The left padding of 16 and right padding of 0 pair with the 16-unit right
                // margins on the inner elements.
                var participationFrame = new Frame
                {
                    Margin = new Thickness(16, 10, 16, 0),
                    HasShadow = false,
                    CornerRadius = 0,
                    BackgroundColor = black,
                    Padding = new Thickness(16, 2, 0, 2),
                    Content = contentGrid
                };
                // Uses the same category-color binding as the tag frame, so the card outline and
                // the tag border match.
                participationFrame.SetBinding(Frame.BorderColorProperty,
                    new Binding("BindingContext.ProjectItem.SelectedCategory.Color", source: this));

                // The wrapper grid is the root view returned for each templated item.
                var templateRoot = new Grid();
                templateRoot.Children.Add(participationFrame);
                return templateRoot;
            });
        }
    }
}
