/*
 * Keeps the bar's three tab labels in step with a bindable SelectedIndex, and its badge in step
 * with a bindable NotificationCount. A tap on a tab sets SelectedIndex and builds a new page with
 * a new view model. It then hands that page to the shared root page instance to replace its
 * content. The property-changed callback recolours the tabs whenever the index changes.
 * SetSelectedPage lets a page that was reached some other way mark its own tab without navigating.
 */
using System;
using Brarovo.Solrivik.BoostTheChange.Pages;
using Brarovo.Solrivik.BoostTheChange.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.BoostTheChange.ContentViews
{
    /// <summary>
    /// The bottom bar of BoostTheChange: Home, Explore and Activity. A tab opens its page as the
    /// first page of the root page; the Activity tab shows the unread notifications.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BCBottomBar : ContentView
    {
        /// <summary>
        /// These are the only values the colouring compares against. Any other SelectedIndex leaves
        /// all three tabs in the unselected colour.
        /// </summary>
        public const int HOME_INDEX = 0;
        public const int EXPLORE_INDEX = 1;
        public const int ACTIVITY_INDEX = 2;

        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(BCBottomBar), HOME_INDEX, propertyChanged: OnSelectedIndexChanged);

        /// <summary>
        /// The count is a string, not a number. The badge hides for null, for empty text and for
        /// the exact text "0".
        /// </summary>
        public static readonly BindableProperty NotificationCountProperty =
            BindableProperty.Create(nameof(NotificationCount), typeof(string), typeof(BCBottomBar), null, propertyChanged: OnNotificationCountChanged);

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        public string NotificationCount
        {
            get => (string)GetValue(NotificationCountProperty);
            set => SetValue(NotificationCountProperty, value);
        }

        public BCBottomBar()
        {
            InitializeComponent();
            // The property callback runs only when the value changes, so the default Home
            // selection would never be painted without this call.
            UpdateSelection();
        }

        /// <summary>
        /// Marks the tab of a bottom-bar page as selected.
        /// </summary>
        public void SetSelectedPage(Page page)
        {
            // A page of any other type leaves the current selection unchanged.
            if (page is BCHomePage)
            {
                SelectedIndex = HOME_INDEX;
            }
            else if (page is BCExplorePage)
            {
                SelectedIndex = EXPLORE_INDEX;
            }
            else if (page is BCActivityPage)
            {
                SelectedIndex = ACTIVITY_INDEX;
            }
        }

        private void HomeTapped(object sender, EventArgs e)
        {
            // Each tap builds a new page and view model, even when the tab is already selected.
            OpenTab(HOME_INDEX, new BCHomePage { BindingContext = new BCHomeViewModel() });
        }

        private void ExploreTapped(object sender, EventArgs e)
        {
            // Explore is the only tab page told that it was opened from the bar.
            OpenTab(EXPLORE_INDEX, new BCExplorePage { BindingContext = new BCExploreViewModel(), IsComingFromBottomBar = true });
        }

        private void ActivityTapped(object sender, EventArgs e)
        {
            OpenTab(ACTIVITY_INDEX, new BCActivityPage { BindingContext = new BCActivityViewModel() });
        }

        /// <summary>
        /// The tab's page becomes the first page of the root page's navigation, so going back from
        /// it leaves BoostTheChange.
        /// </summary>
        private void OpenTab(int index, Page page)
        {
            // The index is set before the content swap. The tabs therefore recolour even when no
            // root page instance exists and the swap is skipped.
            SelectedIndex = index;
            BCRootPage.RootPageInstance?.OverwriteContent(page);
        }

        private void UpdateSelection()
        {
            // Both colours are read from application resources on every update. A missing key
            // throws here.
            var selected = (Color)Application.Current.Resources["ColorWhiteBoostTheChange"];
            var unselected = (Color)Application.Current.Resources["ColorPlaceHolderBoost"];
            HomeTab.TextColor = SelectedIndex == HOME_INDEX ? selected : unselected;
            ExploreTab.TextColor = SelectedIndex == EXPLORE_INDEX ? selected : unselected;
            ActivityTab.TextColor = SelectedIndex == ACTIVITY_INDEX ? selected : unselected;
        }

        private static void OnSelectedIndexChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((BCBottomBar)bindable).UpdateSelection();
        }

        private static void OnNotificationCountChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var bar = (BCBottomBar)bindable;
            // Example: "3" shows the badge with 3. "0", "" or null hide the badge, although the
            // label still receives the text.
            var count = newValue as string;
            bar.NotificationBadgeLabel.Text = count;
            bar.NotificationBadge.IsVisible = !string.IsNullOrEmpty(count) && count != "0";
        }
    }
}
