/*
 * Builds the notification page's view tree in code: a navigation bar, two tabs and a
 * pull-to-refresh list of notification rows. The fields keep the controls that OnAppearing and
 * SelectTab later configure, so InitializeComponent must run first. Resources registered here are
 * what the row template's FindResource checks before the application resources.
 */
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.InStories.Behaviors;
using Brarovo.Solrivik.InStories.Constants;
using Brarovo.Solrivik.InStories.ContentViews;
using Brarovo.Solrivik.InStories.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.InStories.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [SolrivikScreen(ISScreenNames.OWN_NOTIFICATIONS_SCREEN)]
    public partial class ISNotificationPage : ISNotificationPageXaml
    {
        private ISNotificationPage thisISNotificationPage;
        private InStoriesNavigationBar NavigationBar;
        /// <summary>
        /// OnTabTapped compares the sender with this stack: a tap on it selects All, and any other
        /// tap selects Requests.
        /// </summary>
        private StackLayout gridTabAll;
        private InetLabel textTabAll;
        private StackLayout gridTabRequests;
        private InetLabel textTabRequests;
        private BoxView InBoxNotification;
        private FlowListView NotificationListView;

        /// <summary>
        /// Builds the page in code: navigation bar, two equal-width tabs with an underline each,
        /// then the list. The list source is AllNotificationItems, and a trigger swaps in
        /// FollowNotificationItems whenever IsAllTabSelected is false; the empty template shows for
        /// either empty list.
        /// </summary>
        private void InitializeComponent()
        {
            thisISNotificationPage = this;

            var emptyTemplate = new DataTemplate(CreateNoResultsCell);

            var pageResources = new ResourceDictionary();
            pageResources.Add("CircleTransformationConverter", new CircleTransformationConverter());
            pageResources.Add("InverseBooleanConverter", new InverseBooleanConverter());
            pageResources.Add("StringCaseConverter", new StringCaseConverter());
            pageResources.Add("EmptyTemplate", emptyTemplate);
            Resources = pageResources;

            NavigationPage.SetHasNavigationBar(this, false);
            SetDynamicResource(BackgroundColorProperty, "PrimaryColor");
            Behaviors.Add(new ISSwipeBackBehavior());

            var mainGrid = new Grid
            {
                RowSpacing = 0d,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            mainGrid.SetDynamicResource(BackgroundColorProperty, "PrimaryColor");

            NavigationBar = new InStoriesNavigationBar();
            Grid.SetRow(NavigationBar, 0);
            NavigationBar.SetBinding(InStoriesNavigationBar.NavigationPageProperty, "Navigation");
            NavigationBar.SetValue(InStoriesNavigationBar.HasLeftIconProperty, true);
            mainGrid.Children.Add(NavigationBar);

            var tabsResources = new ResourceDictionary();

            var stackStyle = new Style(typeof(StackLayout));
            stackStyle.Setters.Add(new Setter { Property = StackLayout.SpacingProperty, Value = 0d });
            stackStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            tabsResources.Add(stackStyle);

            var labelStyle = new Style(typeof(InetLabel));
            labelStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
            labelStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d, 16d) });
            tabsResources.Add(labelStyle);

            var borderStyle = new Style(typeof(BoxView));
            borderStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            borderStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = new DynamicResource("SecondaryColor") });
            borderStyle.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = OPTION_BORDER_OPACITY_DEFEULT });
            borderStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 1.7 });
            tabsResources.Add(borderStyle);

            var tabsGrid = new Grid
            {
                ColumnSpacing = 0d,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                Resources = tabsResources
            };
            Grid.SetRow(tabsGrid, 1);

            // Tab "all"
            gridTabAll = new StackLayout();
            Grid.SetColumn(gridTabAll, 0);
            var tabAllTap = new TapGestureRecognizer();
            tabAllTap.Tapped += OnTabTapped;
            tabAllTap.SetBinding(TapGestureRecognizer.CommandProperty, "OnTabAllTappedCommand");
            gridTabAll.GestureRecognizers.Add(tabAllTap);

            textTabAll = new InetLabel();
            textTabAll.SetDynamicResource(Label.FontFamilyProperty, "ABCMonumentGroteskLight");
            textTabAll.SetDynamicResource(Label.FontSizeProperty, "16MonumentGroteskSize");
            textTabAll.SetDynamicResource(Label.TextColorProperty, "SecondaryColor");
            textTabAll.Text = (string)new TranslateExtension { Text = "is_notification_all" }.ProvideValue(null);
            gridTabAll.Children.Add(textTabAll);
            gridTabAll.Children.Add(new BoxView());
            tabsGrid.Children.Add(gridTabAll);

            // Tab "requests"
            gridTabRequests = new StackLayout();
            Grid.SetColumn(gridTabRequests, 1);
            var tabRequestsTap = new TapGestureRecognizer();
            tabRequestsTap.Tapped += OnTabTapped;
            tabRequestsTap.SetBinding(TapGestureRecognizer.CommandProperty, "OnTabRequestsTappedCommand");
            gridTabRequests.GestureRecognizers.Add(tabRequestsTap);

            var requestsHeader = new Grid
            {
                VerticalOptions = LayoutOptions.Center,
                RowSpacing = 0d,
                ColumnSpacing = 0d
            };

            textTabRequests = new InetLabel();
            textTabRequests.SetDynamicResource(Label.FontFamilyProperty, "ABCMonumentGroteskLight");
            textTabRequests.SetDynamicResource(Label.FontSizeProperty, "16MonumentGroteskSize");
            textTabRequests.SetDynamicResource(Label.TextColorProperty, "GrayColor");
            textTabRequests.Text = (string)new TranslateExtension { Text = "is_notification_requests" }.ProvideValue(null);
            requestsHeader.Children.Add(textTabRequests);

            InBoxNotification = new BoxView
            {
                Opacity = 1d,
                BackgroundColor = Color.Red,
                CornerRadius = new CornerRadius(5),
                HeightRequest = 8d,
                WidthRequest = 8d,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            InBoxNotification.SetBinding(VisualElement.IsVisibleProperty, "ShowBadge");
            requestsHeader.Children.Add(InBoxNotification);

            gridTabRequests.Children.Add(requestsHeader);
            gridTabRequests.Children.Add(new BoxView());
            tabsGrid.Children.Add(gridTabRequests);

            mainGrid.Children.Add(tabsGrid);

            // Notification list
            NotificationListView = new FlowListView();
            Grid.SetRow(NotificationListView, 2);
            NotificationListView.SetBinding(FlowListView.FlowItemsSourceProperty, "AllNotificationItems");
            NotificationListView.SetBinding(FlowListView.FlowLastItemAppearingCommandProperty, "LoadMoreNotificationsCommand");
            NotificationListView.SetValue(FlowListView.FlowLastItemAppearingOffsetProperty, 3);
            NotificationListView.SetValue(FlowListView.FlowColumnCountProperty, (int?)1);
            NotificationListView.HasUnevenRows = true;
            NotificationListView.SetDynamicResource(BackgroundColorProperty, "PrimaryColor");
            NotificationListView.SeparatorVisibility = SeparatorVisibility.None;
            NotificationListView.IsPullToRefreshEnabled = true;
            NotificationListView.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing");
            NotificationListView.SetBinding(ListView.RefreshCommandProperty, "RefreshCommand");
            NotificationListView.HorizontalOptions = LayoutOptions.FillAndExpand;
            NotificationListView.VerticalOptions = LayoutOptions.FillAndExpand;
            NotificationListView.FlowEmptyTemplate = emptyTemplate;

            var followTrigger = new DataTrigger(typeof(FlowListView))
            {
                Binding = new Binding("IsAllTabSelected"),
                Value = "False"
            };
            followTrigger.Setters.Add(new Setter
            {
                Property = FlowListView.FlowItemsSourceProperty,
                Value = new Binding("FollowNotificationItems")
            });
            NotificationListView.Triggers.Add(followTrigger);

            NotificationListView.SetValue(FlowListView.FlowColumnTemplateProperty, new DataTemplate(LoadNotificationTemplate));
            mainGrid.Children.Add(NotificationListView);

            Content = mainGrid;
        }
    }
}
