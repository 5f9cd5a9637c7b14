/*
 * Builds the followed-users page in code: a navigation bar, a search entry two-way bound to
 * SearchText, and a content area where the list shows only while the zero-state view, visible per
 * Followed's emptiness, is hidden.
 */
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.Comun.Effects;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.InStories.ContentViews;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.InStories.Behaviors;

namespace Brarovo.Solrivik.InStories.Pages
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ISFollowedPage : ISFollowedPageXaml
    {

        private void InitializeComponent()
        {
            var upperCaseConverter = new UpperCaseConverter();
            var emptyCollectionToBooleanConverter = new EmptyCollectionToBooleanConverter();
            var inverseBooleanConverter = new InverseBooleanConverter();
            var stringCaseConverter = new StringCaseConverter();

            thisISFollowedPage = this;

            Resources = new ResourceDictionary();
            Resources.Add("UpperCaseConverter", upperCaseConverter);
            Resources.Add("EmptyCollectionToBooleanConverter", emptyCollectionToBooleanConverter);
            Resources.Add("InverseBooleanConverter", inverseBooleanConverter);
            Resources.Add("StringCaseConverter", stringCaseConverter);

            NavigationPage.SetHasNavigationBar(this, false);
            SetDynamicResource(BackgroundColorProperty, "PrimaryColor");
            Behaviors.Add(new ISSwipeBackBehavior());

            var rootGrid = new Grid();
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            NavigationBar = new InStoriesNavigationBar();
            Grid.SetRow(NavigationBar, 0);
            NavigationBar.SetBinding(InStoriesNavigationBar.NavigationPageProperty, new Binding("Navigation"));
            NavigationBar.SetValue(InStoriesNavigationBar.HasLeftIconProperty, true);
            rootGrid.Children.Add(NavigationBar);

            var searchGrid = new Grid
            {
                BackgroundColor = (Color)Application.Current.Resources["ColorGrayLight"],
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 40,
                Margin = new Thickness(10),
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            Grid.SetRow(searchGrid, 1);

            SearchEntry = new InStoriesSearchEntry
            {
                Margin = new Thickness(12, 0, 0, 0),
                Keyboard = Keyboard.Chat,
                IsSpellCheckEnabled = false,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            SearchEntry.SetBinding(Entry.TextProperty, new Binding("SearchText", BindingMode.TwoWay));
            SearchEntry.Placeholder = Translate("solrivik_search_inputHint");
            SearchEntry.SetDynamicResource(Entry.FontSizeProperty, "16MonumentGroteskSize");
            SearchEntry.SetDynamicResource(Entry.FontFamilyProperty, "ABCMonumentGroteskMedium");
            SearchEntry.TextColor = Color.Black;
            SearchEntry.Effects.Add(new RemovePaddingEffect());
            searchGrid.Children.Add(SearchEntry);
            rootGrid.Children.Add(searchGrid);

            var contentGrid = new Grid { Margin = new Thickness(0, 10, 0, 0) };
            Grid.SetRow(contentGrid, 2);
            CompressedLayout.SetIsHeadless(contentGrid, true);

            ZeroStateView = new PullToRefreshLayout { VerticalOptions = LayoutOptions.FillAndExpand };
            ZeroStateView.SetBinding(IsVisibleProperty, new Binding("Followed", converter: emptyCollectionToBooleanConverter));
            ZeroStateView.SetValue(PullToRefreshLayout.IsPullToRefreshEnabledProperty, true);
            ZeroStateView.SetBinding(PullToRefreshLayout.RefreshCommandProperty, new Binding("RefreshCommand"));
            ZeroStateView.SetBinding(PullToRefreshLayout.IsRefreshingProperty, new Binding("IsRefreshing"));

            var zeroStateScroll = new Comun.Controls.ScrollView();
            CompressedLayout.SetIsHeadless(zeroStateScroll, true);

            var zeroStateGrid = new Grid
            {
                RowSpacing = 0,
                Padding = new Thickness(16, 0, 16, 0)
            };
            CompressedLayout.SetIsHeadless(zeroStateGrid, true);
            zeroStateGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            zeroStateGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            zeroStateGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(14) });
            zeroStateGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var noDataTitle = new InStoriesLabelBold
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(noDataTitle, 1);
            noDataTitle.SetDynamicResource(Label.FontSizeProperty, "18MonumentGroteskSize");
            noDataTitle.Text = Translate("is_followed_no_data_title");
            zeroStateGrid.Children.Add(noDataTitle);

            var noDataDescription = new InStoriesLabel
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(noDataDescription, 3);
            noDataDescription.SetDynamicResource(Label.FontFamilyProperty, "ABCMonumentGroteskRegular");
            noDataDescription.SetDynamicResource(Label.FontSizeProperty, "15MonumentGroteskSize");
            noDataDescription.Text = Translate("is_followed_no_data_description");
            zeroStateGrid.Children.Add(noDataDescription);

            zeroStateScroll.Content = zeroStateGrid;
            ZeroStateView.Content = zeroStateScroll;
            contentGrid.Children.Add(ZeroStateView);

            var followedList = new FlowListView();
            Grid.SetRow(followedList, 0);
            followedList.FlowColumnCount = 1;
            followedList.SetBinding(IsVisibleProperty, new Binding("IsVisible", converter: inverseBooleanConverter, source: ZeroStateView));
            followedList.HasUnevenRows = false;
            followedList.RowHeight = 60;
            followedList.SetBinding(FlowListView.FlowLastItemAppearingCommandProperty, new Binding("LoadMoreFollowedCommand"));
            followedList.SetBinding(FlowListView.FlowItemsSourceProperty, new Binding("Followed"));
            followedList.SetBinding(FlowListView.FlowItemTappedCommandProperty, new Binding("UserTappedCommand"));
            followedList.SeparatorVisibility = SeparatorVisibility.None;
            followedList.IsPullToRefreshEnabled = true;
            followedList.SetBinding(ListView.IsRefreshingProperty, new Binding("IsRefreshing"));
            followedList.SetBinding(ListView.RefreshCommandProperty, new Binding("RefreshCommand"));

            var followedTemplate = new DataTemplate();
            var templateLoader = new FollowedTemplateLoader
            {
                parentValues = new object[] { followedTemplate, followedList, contentGrid, rootGrid, this },
                root = this
            };
            ((IDataTemplate)followedTemplate).LoadTemplate = templateLoader.LoadDataTemplate;
            followedList.FlowColumnTemplate = followedTemplate;
            contentGrid.Children.Add(followedList);

            rootGrid.Children.Add(contentGrid);
            Content = rootGrid;
        }

        private static string Translate(string key)
        {
            // Resolves the localized text for key through the translate extension, passing no
            // service provider.
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }
    }
}
