/*
 * Builds a help screen in code: a full-screen background image under a vertical carousel of six
 * panels, namely an intro, four numbered steps and a closing panel with a button.
 * InitializeComponent calls the panel builders in display order, passes the resulting views to the
 * carousel as its ItemsSource, and stacks background and carousel in one Grid cell as the page
 * content. Each panel is a Grid from CreatePageGrid, and every panel but the last ends in a
 * tappable arrow. The arrow command, the intro title and the closing button bind to paths resolved
 * against the page's binding context, which this code never sets. Texts come from Translate and
 * colors from Application.Current.Resources, so the turquoise key must already exist there when
 * InitializeComponent runs.
 */
using CarouselView.FormsPlugin.Abstractions;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CarouselViewControl = Brarovo.Solrivik.Comun.Controls.CarouselViewControl;

namespace Brarovo.Solrivik.Tablon.Pages
{
    public partial class TBInfoPage : TBInfoPageXaml
    {
        /// <summary>
        /// Looked up again on every GetTurquoiseColor call, so a missing key fails at the first
        /// panel that asks for the color.
        /// </summary>
        private const string TurquoiseColorKey = "StaticColorTurquoiseTablon";
        private const string ArrowImageFile = "arrow_down.png";
        /// <summary>
        /// A binding path, not a method call; the tap recognizer invokes whatever command this path
        /// resolves to in its binding context.
        /// </summary>
        private const string ArrowCommandPath = "OnArrowClick";

        /// <summary>
        /// The carousel of help panels, built by InitializeComponent.
        /// </summary>
        private CarouselViewControl InfoCarousel;

        /// <summary>
        /// The background is added to the Grid before the carousel so that it draws underneath. The
        /// carousel is vertical and has no indicators. The panel views are passed as the items
        /// themselves, so their order in the array is the order the user swipes through. The page
        /// also hides its navigation bar.
        /// </summary>
        private void InitializeComponent()
        {
            var background = new Image
            {
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                Source = ImageSource.FromFile("fondo_ayuda.jpg"),
                Aspect = Aspect.AspectFill
            };

            var pages = new View[]
            {
                CreateIntroPage(),
                CreateFirstStepPage(),
                CreateSecondStepPage(),
                CreateThirdStepPage(),
                CreateFourthStepPage(),
                CreateFinalPage()
            };

            var carousel = new CarouselViewControl { StyleId = "InfoCarousel" };
            carousel.SetValue(CarouselViewControl.ShowIndicatorsProperty, false);
            carousel.SetValue(CarouselViewControl.OrientationProperty, CarouselViewOrientation.Vertical);
            carousel.HorizontalOptions = LayoutOptions.FillAndExpand;
            carousel.VerticalOptions = LayoutOptions.FillAndExpand;
            carousel.SetValue(CarouselViewControl.ItemsSourceProperty, pages);
            InfoCarousel = carousel;

            NavigationPage.SetHasNavigationBar(this, false);

            var root = new Grid();
            CompressedLayout.SetIsHeadless(root, true);
            root.Children.Add(background);
            root.Children.Add(carousel);

            Content = root;
        }

        private View CreateIntroPage()
        {
            // The Auto row sizes to the header, which is 150 high plus a 110 top margin, and the
            // Star row takes the rest of the height. The arrow placed in row 1 with End alignment
            // therefore lands at the bottom of the screen.
            var page = CreatePageGrid(GridLength.Auto, GridLength.Star);

            var header = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = GetTurquoiseColor(),
                Padding = new Thickness(20),
                HeightRequest = 150,
                Margin = new Thickness(20, 110, 20, 0)
            };

            var pin = new FFImageLoading.Forms.CachedImage
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.AspectFill,
                Source = ImageSource.FromFile("pin_lg.png")
            };

            // A 56×56 frame with corner radius 28, half its width, renders as a circle, and zero
            // padding lets the AspectFill pin fill it.
            var pinFrame = new Frame
            {
                WidthRequest = 56,
                HeightRequest = 56,
                CornerRadius = 28f,
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.White,
                HasShadow = false,
                Content = pin
            };
            header.Children.Add(pinFrame);

            var title = new TablonInfoLabel();
            // Bound rather than translated, so the text comes from UpperCaseTitle on the binding
            // context and stays empty if that path does not resolve.
            title.SetBinding(Label.TextProperty, "UpperCaseTitle");
            title.TextColor = Color.White;
            title.HorizontalTextAlignment = TextAlignment.Center;
            title.FontSize = 24;
            title.FontAttributes = FontAttributes.None;
            header.Children.Add(title);

            var subtitle = new TablonInfoLabel();
            subtitle.Text = Translate("tda_help_help0");
            subtitle.TextColor = Color.White;
            subtitle.HorizontalTextAlignment = TextAlignment.Center;
            subtitle.FontSize = 20;
            subtitle.FontAttributes = FontAttributes.None;
            subtitle.Margin = new Thickness(0, 20, 0, 0);
            header.Children.Add(subtitle);

            var headerView = new ContentView
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                Content = header
            };
            // Headless layouts draw no background, so this is applied only to wrappers like this
            // one that set no color.
            CompressedLayout.SetIsHeadless(headerView, true);
            Grid.SetRow(headerView, 0);
            page.Children.Add(headerView);

            // Row 1 is the Star row created above; the arrow's row index must exist in the grid it
            // is added to.
            page.Children.Add(CreateArrowImage(1));
            return page;
        }

        private View CreateFirstStepPage()
        {
            // Three rows: the header, the description box and a Star row whose remaining height
            // pushes the arrow to the bottom.
            var page = CreatePageGrid(GridLength.Auto, GridLength.Auto, GridLength.Star);

            var header = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(40, 16, 20, 0)
            };
            // The header can be headless because its color lives in its children, not on the stack
            // itself.
            CompressedLayout.SetIsHeadless(header, true);
            Grid.SetRow(header, 0);

            header.Children.Add(CreateStepNumberLabel("01", GetTurquoiseColor()));
            // The negative top margin pulls the 1-unit line up over the lower part of the 56-point
            // number. The -20 right margin stretches it past the header's right edge.
            header.Children.Add(CreateSeparator(GetTurquoiseColor(), -34));

            var title = new TablonInfoLabel();
            title.SetValue(LabelBase.ThemeIsAppliedProperty, false);
            title.TextColor = GetTurquoiseColor();
            title.Text = Translate("tda_help_help1_title");
            title.HorizontalTextAlignment = TextAlignment.Start;
            header.Children.Add(title);
            page.Children.Add(header);

            // The description forms a turquoise block with white text; its label's 20/30 margin
            // acts as inner padding.
            var description = new ContentView
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                BackgroundColor = GetTurquoiseColor(),
                Margin = new Thickness(20, 10, 20, 0),
                Content = CreateDescriptionLabel("tda_help_help1_desc", Color.White, 16, false)
            };
            Grid.SetRow(description, 1);
            page.Children.Add(description);

            page.Children.Add(CreateArrowImage(2));
            return page;
        }

        private View CreateSecondStepPage()
        {
            var page = CreatePageGrid(GridLength.Auto, GridLength.Auto, GridLength.Star);

            // Unlike the headers of step one and step three, this header paints a turquoise
            // background, so it is deliberately not made headless.
            var header = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Vertical,
                BackgroundColor = GetTurquoiseColor(),
                Padding = new Thickness(20),
                HeightRequest = 120,
                Margin = new Thickness(20, 0, 20, 0)
            };
            Grid.SetRow(header, 0);

            header.Children.Add(CreateStepNumberLabel("02", Color.White));
            // Uses -38 where the other steps use -34, which shifts this separator 4 units higher
            // relative to its number.
            header.Children.Add(CreateSeparator(Color.White, -38));

            var title = new TablonInfoLabel();
            title.Text = Translate("tda_help_help2_title");
            title.HorizontalTextAlignment = TextAlignment.Start;
            title.TextColor = Color.White;
            header.Children.Add(title);
            page.Children.Add(header);

            var description = new ContentView
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(20, 0, 20, 0),
                Content = CreateDescriptionLabel("tda_help_help2_desc", GetTurquoiseColor(), 16, true)
            };
            Grid.SetRow(description, 1);
            page.Children.Add(description);

            // Row 2 is this page's Star row.
            page.Children.Add(CreateArrowImage(2));
            return page;
        }

        private View CreateThirdStepPage()
        {
            var page = CreatePageGrid(GridLength.Auto, GridLength.Auto, GridLength.Star);

            var header = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(40, 16, 20, 0)
            };
            CompressedLayout.SetIsHeadless(header, true);
            Grid.SetRow(header, 0);

            header.Children.Add(CreateStepNumberLabel("03", GetTurquoiseColor()));
            header.Children.Add(CreateSeparator(GetTurquoiseColor(), -34));

            var title = new TablonInfoLabel();
            title.Text = Translate("tda_help_help3_title");
            title.TextColor = GetTurquoiseColor();
            title.SetValue(LabelBase.ThemeIsAppliedProperty, false);
            title.HorizontalTextAlignment = TextAlignment.Start;
            header.Children.Add(title);
            page.Children.Add(header);

            var description = new ContentView
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                BackgroundColor = GetTurquoiseColor(),
                Margin = new Thickness(20, 10, 20, 0),
                Content = CreateDescriptionLabel("tda_help_help3_desc", Color.White, 14, true)
            };
            Grid.SetRow(description, 1);
            page.Children.Add(description);

            page.Children.Add(CreateArrowImage(2));
            return page;
        }

        private View CreateFourthStepPage()
        {
            var page = CreatePageGrid(GridLength.Auto, GridLength.Auto, GridLength.Star);

            // A headless outer wrapper; the colored box nested inside it carries the visible
            // background.
            var header = new StackLayout { VerticalOptions = LayoutOptions.Start };
            CompressedLayout.SetIsHeadless(header, true);
            Grid.SetRow(header, 0);

            var box = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = GetTurquoiseColor(),
                Padding = new Thickness(20),
                HeightRequest = 120,
                Margin = new Thickness(20, 0, 20, 0)
            };

            box.Children.Add(CreateStepNumberLabel("04", Color.White));
            box.Children.Add(CreateSeparator(Color.White, -34));

            var title = new TablonInfoLabel();
            title.SetValue(LabelBase.ThemeIsAppliedProperty, false);
            title.Text = Translate("tda_help_help4_title");
            title.HorizontalTextAlignment = TextAlignment.Start;
            title.TextColor = Color.White;
            box.Children.Add(title);

            header.Children.Add(box);
            page.Children.Add(header);

            var description = new ContentView
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(20, 0, 20, 0),
                Content = CreateDescriptionLabel("tda_help_help4_desc", GetTurquoiseColor(), 16, true)
            };
            // Safe to make headless here only in the sense that the wrapper's background is
            // transparent, so nothing is lost visually.
            CompressedLayout.SetIsHeadless(description, true);
            Grid.SetRow(description, 1);
            page.Children.Add(description);

            page.Children.Add(CreateArrowImage(2));
            return page;
        }

        /// <summary>
        /// The last panel has no arrow, and its bottom row holds the action button instead.
        /// </summary>
        private View CreateFinalPage()
        {
            var page = CreatePageGrid(GridLength.Auto, GridLength.Star);

            var message = new StackLayout
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Vertical,
                BackgroundColor = GetTurquoiseColor(),
                Padding = new Thickness(20, 75, 20, 75),
                Margin = new Thickness(20, 150, 20, 0)
            };
            Grid.SetRow(message, 0);

            var title = new TablonInfoLabel();
            title.SetValue(LabelBase.ThemeIsAppliedProperty, false);
            title.Text = Translate("tda_help_help5_title");
            title.TextColor = Color.White;
            title.HorizontalTextAlignment = TextAlignment.Center;
            title.FontSize = 22;
            message.Children.Add(title);
            page.Children.Add(message);

            var button = new TablonInfoButton();
            // Both text and command are bound, so the button's label and action come entirely from
            // the binding context.
            button.SetBinding(Button.TextProperty, "UpperCaseButton");
            button.SetBinding(Button.CommandProperty, "OnButtonClick");

            var buttonView = new ContentView
            {
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Center,
                Padding = new Thickness(20),
                Content = button
            };
            Grid.SetRow(buttonView, 1);
            CompressedLayout.SetIsHeadless(buttonView, true);
            page.Children.Add(buttonView);

            return page;
        }

        /// <summary>
        /// Adds one row per argument in order. For example, (Auto, Star) gives rows 0 and 1.
        /// RowSpacing is 0, so only child margins separate the rows.
        /// </summary>
        private static Grid CreatePageGrid(params GridLength[] rowHeights)
        {
            var grid = new Grid
            {
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            CompressedLayout.SetIsHeadless(grid, true);
            foreach (var height in rowHeights)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = height });
            }
            return grid;
        }

        /// <summary>
        /// The large two-digit step number. Callers choose the color so that it contrasts with the
        /// background behind it.
        /// </summary>
        private static TablonInfoLabel CreateStepNumberLabel(string number, Color textColor)
        {
            var label = new TablonInfoLabel();
            label.SetValue(LabelBase.ThemeIsAppliedProperty, false);
            label.TextColor = textColor;
            label.Text = number;
            label.HorizontalTextAlignment = TextAlignment.Start;
            label.FontSize = 56;
            return label;
        }

        /// <summary>
        /// A 1-unit-high rule. topMargin is normally negative so that the line overlaps the number
        /// label above it.
        /// </summary>
        private static BoxView CreateSeparator(Color color, double topMargin)
        {
            return new BoxView
            {
                BackgroundColor = color,
                HeightRequest = 1,
                Margin = new Thickness(12, topMargin, -20, 5)
            };
        }

        /// <summary>
        /// The theme property is switched off only when disableTheme is true and is otherwise left
        /// at its default. The fixed 20/30 margin is the only spacing between the text and its
        /// colored container.
        /// </summary>
        private static TablonLabel CreateDescriptionLabel(string textKey, Color textColor, double fontSize, bool disableTheme)
        {
            var label = new TablonLabel();
            if (disableTheme)
            {
                label.SetValue(LabelBase.ThemeIsAppliedProperty, false);
            }
            label.Text = Translate(textKey);
            label.TextColor = textColor;
            label.FontSize = fontSize;
            label.Margin = new Thickness(20, 30, 20, 30);
            return label;
        }

        private static Image CreateArrowImage(int row)
        {
            var arrow = new Image
            {
                VerticalOptions = LayoutOptions.End,
                Source = ImageSource.FromFile(ArrowImageFile),
                Margin = new Thickness(15)
            };
            Grid.SetRow(arrow, row);

            var tap = new TapGestureRecognizer();
            // Binds the recognizer's Command, so a tap does nothing if the path does not resolve
            // to a command.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, ArrowCommandPath);
            arrow.GestureRecognizers.Add(tap);
            return arrow;
        }

        private static Color GetTurquoiseColor()
        {
            // The indexed value is cast to Color, so the resource must hold a Color and not, for
            // example, a string.
            return (Color)Application.Current.Resources[TurquoiseColorKey];
        }

        private static string Translate(string key)
        {
            // Uses the XAML markup extension directly from code. A null service provider is
            // passed, and the result is cast to string.
            var extension = new TranslateExtension { Text = key };
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }
    }
}
