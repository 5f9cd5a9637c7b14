/*
 * Builds the followers page in code: a navigation bar, a search entry bound to SearchText, and a
 * followers list shown only while the converter-driven empty-state view is hidden.
 */
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.Comun.Effects;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.InStories.ContentViews;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.InStories.Behaviors;

namespace Brarovo.Solrivik.InStories.Pages
{
    public partial class ISFollowersPage : ISFollowersPageXaml
    {

        /// <summary>
        /// Resources is filled first because the bindings below fetch converters from it by key.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary
            {
                { "UpperCaseConverter", new UpperCaseConverter() },
                { "EmptyCollectionToBooleanConverter", new EmptyCollectionToBooleanConverter() },
                { "InverseBooleanConverter", new InverseBooleanConverter() },
                { "StringCaseConverter", new StringCaseConverter() }
            };

            thisISFollowersPage = this;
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
                HeightRequest = 40d,
                Margin = new Thickness(10d),
                ColumnSpacing = 0d,
                RowSpacing = 0d
            };
            Grid.SetRow(searchGrid, 1);

            SearchEntry = new InStoriesSearchEntry
            {
                Margin = new Thickness(12d, 0d, 0d, 0d),
                Keyboard = Keyboard.Chat,
                IsSpellCheckEnabled = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = Color.Black
            };
            SearchEntry.SetBinding(Entry.TextProperty, new Binding("SearchText", BindingMode.TwoWay));
            SearchEntry.Placeholder = Translate("solrivik_search_inputHint");
            SearchEntry.SetDynamicResource(Entry.FontSizeProperty, "16MonumentGroteskSize");
            SearchEntry.SetDynamicResource(Entry.FontFamilyProperty, "ABCMonumentGroteskMedium");
            SearchEntry.Effects.Add(new RemovePaddingEffect());
            searchGrid.Children.Add(SearchEntry);
            rootGrid.Children.Add(searchGrid);

            var listGrid = new Grid
            {
                Margin = new Thickness(0d, 10d, 0d, 0d)
            };
            Grid.SetRow(listGrid, 2);
            CompressedLayout.SetIsHeadless(listGrid, true);

            ZeroStateView = new PullToRefreshLayout();
            Grid.SetRow(ZeroStateView, 0);
            ZeroStateView.SetBinding(IsVisibleProperty, new Binding("Followers", converter: (IValueConverter)Resources["EmptyCollectionToBooleanConverter"]));
            ZeroStateView.SetValue(PullToRefreshLayout.IsPullToRefreshEnabledProperty, true);
            ZeroStateView.SetBinding(PullToRefreshLayout.RefreshCommandProperty, new Binding("RefreshCommand"));
            ZeroStateView.SetBinding(PullToRefreshLayout.IsRefreshingProperty, new Binding("IsRefreshing"));

            var zeroStateScroll = new Comun.Controls.ScrollView();
            CompressedLayout.SetIsHeadless(zeroStateScroll, true);

            var zeroStateGrid = new Grid
            {
                RowSpacing = 0d,
                Padding = new Thickness(16d, 0d, 16d, 0d)
            };
            CompressedLayout.SetIsHeadless(zeroStateGrid, true);
            zeroStateGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30d) });
            zeroStateGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            zeroStateGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(14d) });
            zeroStateGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var noDataTitle = new InStoriesLabelBold
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(noDataTitle, 1);
            noDataTitle.SetDynamicResource(Label.FontSizeProperty, "18MonumentGroteskSize");
            noDataTitle.Text = Translate("is_followers_no_data_title");
            zeroStateGrid.Children.Add(noDataTitle);

            var noDataDescription = new InStoriesLabel
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(noDataDescription, 3);
            noDataDescription.SetDynamicResource(Label.FontFamilyProperty, "ABCMonumentGroteskRegular");
            noDataDescription.SetDynamicResource(Label.FontSizeProperty, "15MonumentGroteskSize");
            noDataDescription.Text = Translate("is_followers_no_data_description");
            zeroStateGrid.Children.Add(noDataDescription);

            zeroStateScroll.Content = zeroStateGrid;
            ZeroStateView.SetValue(ContentView.ContentProperty, zeroStateScroll);
            listGrid.Children.Add(ZeroStateView);

            var followersList = new FlowListView();
            Grid.SetRow(followersList, 0);
            followersList.SetValue(DLToolkit.Forms.Controls.FlowListView.FlowColumnCountProperty, (int?)1);
            followersList.SetBinding(IsVisibleProperty, new Binding("IsVisible", converter: (IValueConverter)Resources["InverseBooleanConverter"], source: ZeroStateView));
            followersList.SetValue(ListView.HasUnevenRowsProperty, false);
            followersList.SetValue(ListView.RowHeightProperty, 60);
            followersList.SetBinding(FlowListView.FlowLastItemAppearingCommandProperty, new Binding("LoadMoreFollowersCommand"));
            followersList.SetBinding(DLToolkit.Forms.Controls.FlowListView.FlowItemsSourceProperty, new Binding("Followers"));
            followersList.SetBinding(DLToolkit.Forms.Controls.FlowListView.FlowItemTappedCommandProperty, new Binding("UserTappedCommand"));
            followersList.SetValue(ListView.SeparatorVisibilityProperty, SeparatorVisibility.None);
            followersList.SetValue(ListView.IsPullToRefreshEnabledProperty, true);
            followersList.SetBinding(ListView.IsRefreshingProperty, new Binding("IsRefreshing"));
            followersList.SetBinding(ListView.RefreshCommandProperty, new Binding("RefreshCommand"));

            var followerTemplateLoader = new FollowerItemTemplate();
            var followerTemplate = new DataTemplate(followerTemplateLoader.LoadDataTemplate);
            followerTemplateLoader.parentValues = new object[] { followerTemplate, followersList, listGrid, rootGrid, this };
            followerTemplateLoader.root = this;
            followersList.SetValue(DLToolkit.Forms.Controls.FlowListView.FlowColumnTemplateProperty, followerTemplate);
            listGrid.Children.Add(followersList);

            rootGrid.Children.Add(listGrid);
            Content = rootGrid;
        }

        private static string Translate(string key)
        {
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }
    }
}
