/*
 * Builds the idea detail page's visual tree in code. It is a three-row grid: a navigation bar, a
 * pull-to-refresh scroll area, and a fixed 114-unit add-idea footer. The scroll area stacks a card
 * carousel, a hidden single-idea list and a hidden position indicator. The carousel and each
 * single-idea card feed the same page event handlers. Their picker commands bind through the
 * page's binding context.
 */
using Brarovo.Solrivik.BoostTheChange.ContentViews;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Converter;
using ScrollView = Xamarin.Forms.ScrollView;
using Brarovo.Solrivik.BoostTheChange.Converters;
using Brarovo.Solrivik.BoostTheChange.Behaviors;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BCIdeaDetailPage : BCIdeaDetailPageXaml
    {
        private BCIdeaDetailPage thisBCIdeaDetailPage;
        private BCNavigationBar NavigationBar;
        private PullToRefreshLayout PullToRefreshLayout;
        private ContentView CardsRefreshContainer;
        private BCIdeaDetailCarouselView CardsContainer;
        private BindableStackLayout SingleIdea;
        private Grid Indicators;
        private Grid AddIdeaGrid;

        /// <summary>
        /// Replaces Resources wholesale, so any resources added earlier are dropped. The registered
        /// upperCaseConverter instance is also reused directly by the add-idea button.
        /// </summary>
        private void InitializeComponent()
        {
            thisBCIdeaDetailPage = this;

            var upperCaseConverter = new UpperCaseConverter();
            Resources = new ResourceDictionary
            {
                { "NullOrEmptyBooleanConverter", new NullOrEmptyBooleanConverter() },
                { "UpperCaseConverter", upperCaseConverter },
                { "InverseBooleanConverter", new InverseBooleanConverter() },
                { "AuthorVisibilityConverter", new AuthorVisibilityConverter() }
            };

            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = AppColor("ColorBlackBoostTheChange");
            Behaviors.Add(new BCSwipeBackBehavior());

            var rootGrid = new Grid { RowSpacing = 0 };
            CompressedLayout.SetIsHeadless(rootGrid, true);
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(114) });

            NavigationBar = new BCNavigationBar();
            Grid.SetRow(NavigationBar, 0);
            NavigationBar.SetValue(BCNavigationBar.HasLeftIconProperty, true);
            NavigationBar.SetValue(BCNavigationBar.LeftIconActionProperty, BCNavigationBar.NavigationAction.Back);
            NavigationBar.SetValue(BCNavigationBar.LeftIconImageProperty, "ic_back_bc_white");
            NavigationBar.SetBinding(BCNavigationBar.NavigationPageProperty, "Navigation");
            NavigationBar.Title = Translate("bc_ideas");
            rootGrid.Children.Add(NavigationBar);

            PullToRefreshLayout = new PullToRefreshLayout();
            Grid.SetRow(PullToRefreshLayout, 1);
            PullToRefreshLayout.SetValue(PullToRefreshLayout.IsPullToRefreshEnabledProperty, true);
            PullToRefreshLayout.SetBinding(PullToRefreshLayout.RefreshCommandProperty, "RefreshCommand");
            PullToRefreshLayout.SetBinding(PullToRefreshLayout.IsRefreshingProperty, "IsRefreshing");
            PullToRefreshLayout.IsBCSwipeBack = true;

            var scrollView = new ScrollView();
            var cardsLayout = new StackLayout { Spacing = 0 };

            CardsContainer = new BCIdeaDetailCarouselView();
            CardsContainer.SetBinding(BCIdeaDetailCarouselView.SelectedCategoryProperty, "SelectedCategory");
            CardsContainer.PositionChanged += PositionChanged;
            CardsContainer.StackLayoutSizeChanged += StackLayoutSizeChanged;
            CardsContainer.TranslateIdeaTapped += TranslateIdeaTapped;
            CardsContainer.SeeMoreClicked += SeeMoreClicked;
            CardsContainer.SetBinding(BCIdeaDetailCarouselView.ShowPickerCommandProperty, new Binding("BindingContext.ShowPickerCommand", source: this));

            CardsRefreshContainer = new ContentView { Content = CardsContainer };
            cardsLayout.Children.Add(CardsRefreshContainer);

            SingleIdea = new BindableStackLayout { IsVisible = false, Spacing = 0 };
            var singleIdeaTemplateLoader = new SingleIdeaTemplate { root = this };
            var singleIdeaTemplate = new DataTemplate(singleIdeaTemplateLoader.LoadDataTemplate);
            singleIdeaTemplateLoader.parentValues = new object[] { singleIdeaTemplate, SingleIdea, cardsLayout, scrollView, PullToRefreshLayout, rootGrid, this };
            SingleIdea.SetValue(BindableStackLayout.ItemTemplateProperty, singleIdeaTemplate);
            cardsLayout.Children.Add(SingleIdea);

            Indicators = new Grid
            {
                IsVisible = false,
                Padding = new Thickness(16, 10, 16, 28),
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Indicators.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            Indicators.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            Indicators.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var categoryColorBox = new BoxView
            {
                WidthRequest = 22,
                HeightRequest = 22,
                CornerRadius = new CornerRadius(11),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(categoryColorBox, 0);
            categoryColorBox.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BindingContext.SelectedCategory.Color", source: this));
            Indicators.Children.Add(categoryColorBox);

            var positionLabel = new InetLabel
            {
                HeightRequest = 30,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = AppColor("ColorBlackBoostTheChange"),
                Margin = new Thickness(7, 14, 8, 0),
                Text = "1"
            };
            Grid.SetColumn(positionLabel, 0);
            positionLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorLt");
            positionLabel.SetDynamicResource(Label.FontSizeProperty, "13HelveticaSize");
            Indicators.Children.Add(positionLabel);

            var separatorLabel = new InetLabel
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = AppColor("ColorWhiteBoostTheChange"),
                Margin = new Thickness(4, 2, 0, 2),
                Text = "/ "
            };
            Grid.SetColumn(separatorLabel, 1);
            separatorLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorLt");
            separatorLabel.SetDynamicResource(Label.FontSizeProperty, "16HelveticaSize");
            Indicators.Children.Add(separatorLabel);

            var totalLabel = new InetLabel
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = AppColor("ColorWhiteBoostTheChange"),
                Margin = new Thickness(0, 2, 0, 2)
            };
            Grid.SetColumn(totalLabel, 2);
            Grid.SetRow(totalLabel, 0);
            totalLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorLt");
            totalLabel.SetDynamicResource(Label.FontSizeProperty, "16HelveticaSize");
            Indicators.Children.Add(totalLabel);

            cardsLayout.Children.Add(Indicators);
            scrollView.Content = cardsLayout;
            PullToRefreshLayout.Content = scrollView;
            rootGrid.Children.Add(PullToRefreshLayout);

            AddIdeaGrid = new Grid
            {
                Margin = new Thickness(0, 0, 0, 20),
                RowSpacing = 0,
                BackgroundColor = AppColor("ColorBlackBoostTheChange")
            };
            Grid.SetRow(AddIdeaGrid, 2);
            AddIdeaGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            AddIdeaGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var separatorLine = new BoxView { BackgroundColor = AppColor("ColorWhiteBoostTheChange") };
            Grid.SetRow(separatorLine, 0);
            AddIdeaGrid.Children.Add(separatorLine);

            var addIdeaButton = new InetButton
            {
                Margin = new Thickness(20, 20, 20, 40),
                CornerRadius = 0,
                HeightRequest = 40,
                BackgroundColor = AppColor("ColorBlackBoostTheChange"),
                BorderWidth = 1,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(8)
            };
            Grid.SetRow(addIdeaButton, 1);
            addIdeaButton.SetBinding(Button.TextProperty, new Binding(".", converter: upperCaseConverter, converterParameter: Translate("bc_add_idea")));
            addIdeaButton.SetDynamicResource(Button.FontFamilyProperty, "NeueHelveticaforZenritorRoman");
            addIdeaButton.SetDynamicResource(Button.FontSizeProperty, "11HelveticaSize");
            addIdeaButton.SetDynamicResource(Button.TextColorProperty, "ColorWhiteBoostTheChange");
            addIdeaButton.SetDynamicResource(Button.BorderColorProperty, "ColorWhiteBoostTheChange");
            addIdeaButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.AddIdeaCommand", source: this));
            AddIdeaGrid.Children.Add(addIdeaButton);

            rootGrid.Children.Add(AddIdeaGrid);

            Content = rootGrid;
        }

        private static Color AppColor(string key)
        {
            // A missing key or a non-Color value throws.
            return (Color)Application.Current.Resources[key];
        }

        private static string Translate(string key)
        {
            // Text resolves once, at build time.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        /// <summary>
        /// The card of the only idea, wired to this page's handlers and options picker.
        /// </summary>
        private sealed class SingleIdeaTemplate
        {
            internal object[] parentValues;

            internal BCIdeaDetailPage root;

            internal object LoadDataTemplate()
            {
                var card = new BCIdeaCardView();
                card.StackLayoutSizeChanged += root.StackLayoutSizeChanged;
                card.SeeMoreClicked += root.SeeMoreClicked;
                card.TranslateIdeaTapped += root.TranslateIdeaTapped;
                // The page is the source so the command comes from the page's context, not the
                // card's item.
                card.SetBinding(BCIdeaCardView.ShowPickerCommandProperty, new Binding("BindingContext.ShowPickerCommand", source: root));
                return card;
            }
        }
    }
}
