/*
 * Builds the single-idea detail page in code as a four-row grid: a back-navigation title bar, a
 * pull-to-refresh scroll area listing items via LoadObservationTemplate, a one-unit divider, and a
 * tappable see-group frame bound to SeeGroupCommand. Colors come from application resources and
 * texts from TranslateExtension.
 */
using Brarovo.Solrivik.BoostTheChange.ContentViews;
using Brarovo.Solrivik.BoostTheChange.Services;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.Comun.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ScrollView = Xamarin.Forms.ScrollView;
using Brarovo.Solrivik.BoostTheChange.Converters;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Xamarin.Forms.Internals.Preserve]
    public partial class BCSingleIdeaDetailPage : BCSingleIdeaDetailPageXaml
    {
        private BCSingleIdeaDetailPageXaml thisBCSingleIdeaDetailPage;
        private BCNavigationBar NavigationBar;
        private PullToRefreshLayout PullToRefreshLayout;
        private BindableStackLayout SingleObservation;
        private Frame SeeGroup;

        /// <summary>
        /// Resources is filled first because the see-group label looks up UpperCaseConverter from
        /// it later in this method.
        /// </summary>
        private void InitializeComponent()
        {
            thisBCSingleIdeaDetailPage = this;

            Resources = new ResourceDictionary
            {
                { "NullOrEmptyBooleanConverter", new NullOrEmptyBooleanConverter() },
                { "UpperCaseConverter", new UpperCaseConverter() },
                { "InverseBooleanConverter", new InverseBooleanConverter() },
                { "AuthorVisibilityConverter", new AuthorVisibilityConverter() }
            };

            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = GetThemeColor("ColorBlackBoostTheChange");

            var grid = new Grid { RowSpacing = 0d };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Title bar
            var navigationBar = new BCNavigationBar();
            Grid.SetRow(navigationBar, 0);
            navigationBar.SetValue(BCNavigationBar.HasLeftIconProperty, true);
            navigationBar.SetValue(BCNavigationBar.LeftIconActionProperty, BCNavigationBar.NavigationAction.Back);
            navigationBar.SetValue(BCNavigationBar.LeftIconImageProperty, "ic_back_bc_white");
            navigationBar.SetBinding(BCNavigationBar.NavigationPageProperty, "Navigation");
            navigationBar.Title = (string)Translate("bc_activity");
            grid.Children.Add(navigationBar);

            // Observations list
            var refreshLayout = new PullToRefreshLayout();
            Grid.SetRow(refreshLayout, 1);
            refreshLayout.SetValue(PullToRefreshLayout.IsPullToRefreshEnabledProperty, true);
            refreshLayout.SetBinding(PullToRefreshLayout.RefreshCommandProperty, "RefreshCommand");
            refreshLayout.SetBinding(PullToRefreshLayout.IsRefreshingProperty, "IsRefreshing");
            refreshLayout.IsBCSwipeBack = true;

            var scrollView = new ScrollView();
            var contentStack = new StackLayout { Spacing = 0d };

            var singleObservation = new BindableStackLayout
            {
                IsVisible = true,
                Spacing = 0d
            };
            singleObservation.SetValue(BindableStackLayout.ItemTemplateProperty, new DataTemplate(LoadObservationTemplate));
            contentStack.Children.Add(singleObservation);

            scrollView.Content = contentStack;
            refreshLayout.SetValue(ContentView.ContentProperty, scrollView);
            grid.Children.Add(refreshLayout);

            // Divider
            var divider = new BoxView
            {
                HeightRequest = 1d,
                BackgroundColor = GetThemeColor("ColorWhiteBoostTheChange")
            };
            Grid.SetRow(divider, 2);
            grid.Children.Add(divider);

            // See group button
            var seeGroup = new Frame
            {
                HasShadow = false,
                CornerRadius = 0f,
                BorderColor = GetThemeColor("ColorWhiteBoostTheChange"),
                BackgroundColor = GetThemeColor("ColorBlackBoostTheChange"),
                Margin = new Thickness(16d, 18d, 16d, 51d),
                Padding = new Thickness(21d, 10d),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(seeGroup, 3);
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    seeGroup.HeightRequest = 30d;
                    break;
                case Device.iOS:
                    seeGroup.HeightRequest = 20d;
                    break;
                default:
                    seeGroup.HeightRequest = 0d;
                    break;
            }

            var seeGroupTap = new TapGestureRecognizer();
            seeGroupTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SeeGroupCommand", source: thisBCSingleIdeaDetailPage));
            seeGroup.GestureRecognizers.Add(seeGroupTap);

            var seeGroupStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0d,
                HorizontalOptions = LayoutOptions.Center
            };

            var seeGroupLabel = new InetLabel();
            seeGroupLabel.SetBinding(Label.TextProperty, new Binding(
                ".",
                converter: (IValueConverter)Resources["UpperCaseConverter"],
                converterParameter: Translate("bc_see_group")));
            seeGroupLabel.TextColor = GetThemeColor("ColorWhiteBoostTheChange");
            seeGroupLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorRoman");
            seeGroupLabel.SetDynamicResource(Label.FontSizeProperty, "11HelveticaSize");
            seeGroupLabel.VerticalOptions = LayoutOptions.Center;
            seeGroupLabel.LineHeight = 1.24;
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    seeGroupLabel.Margin = new Thickness(0d, 0d, 4d, 0d);
                    break;
                case Device.Android:
                    seeGroupLabel.Margin = new Thickness(0d, 3d, 4d, 0d);
                    break;
                default:
                    seeGroupLabel.Margin = new Thickness(0d);
                    break;
            }
            seeGroupStack.Children.Add(seeGroupLabel);

            var seeGroupIcon = new InetIcon
            {
                HeightRequest = 20d,
                WidthRequest = 20d,
                Margin = new Thickness(4d, 0d, 0d, 0d)
            };
            seeGroupIcon.SetValue(Image.SourceProperty, ImageSource.FromFile("ic_arrow_right_up_bc_white"));
            seeGroupIcon.ThemeIsApplied = false;
            seeGroupStack.Children.Add(seeGroupIcon);

            seeGroup.Content = seeGroupStack;
            grid.Children.Add(seeGroup);

            NavigationBar = navigationBar;
            PullToRefreshLayout = refreshLayout;
            SingleObservation = singleObservation;
            SeeGroup = seeGroup;

            Content = grid;
        }

        private static Color GetThemeColor(string key)
        {
            // Throws if the key is missing or does not hold a Color.
            return (Color)Application.Current.Resources[key];
        }

        private static object Translate(string key)
        {
            return ((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }
    }
}
