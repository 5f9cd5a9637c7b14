/*
 * Shows the user's activity as one flow list that switches between contributions and
 * notifications, with an empty-state label in place of the list when the chosen set has no items.
 * Handlers for a theme event and three messaging-center messages are attached in OnAppearing and
 * removed in OnDisappearing, so they run only while the page is on screen. A tab tap sets
 * ContributionsShown on the view model, reloads results, then calls UpdateVisibility with no
 * sender, which cancels the view model's current load and starts another before choosing what to
 * show. Close sends the app to the home page.
 */
using Brarovo.Solrivik.BoostTheChange.Factory;
using Brarovo.Solrivik.BoostTheChange.Model;
using Brarovo.Solrivik.BoostTheChange.ViewModels;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public partial class BCActivityPage : BCActivityPageXaml, IClosable
    {
        public BCActivityPage()
        {
            InitializeComponent();
            // The category chips are built by the template in the page's other part.
            CategoriesList.ItemTemplate = LoadDataTemplate();

            // Refresh spinner colours come from application resources; the indexer throws if the
            // key is missing.
            if (Device.RuntimePlatform == Device.iOS)
            {
                PullToRefreshLayout.RefreshColor = (Color)Application.Current.Resources["ColorWhiteBoostTheChange"];
            }
            else
            {
                PullToRefreshLayout.RefreshColor = (Color)Application.Current.Resources["ColorBlackBoostTheChange"];
            }
        }

		/// <summary>
		/// Shows the list and hides both empty-state labels before any load, and marks this page as
		/// selected in the root page's bottom menu.
		/// </summary>
		protected override void OnFirstAppearing()
		{
			base.OnFirstAppearing();
			BCRootPage.RootPageInstance.SetBottomSelectedPage(this);
            this.BCScrollableFlowListView.IsVisible = true;
            this.NotContributions.IsVisible = false;
            this.NotNotifications.IsVisible = false;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            statusBarStyleManager.SetDarkTheme();
            // Attached on each appearance and detached in OnDisappearing; without the detach,
            // every return to the page would add one more handler.
            BCActivityViewModel.UpdateOSAppTheme += App_UpdateOSAppTheme;
            BCRootPage.RootPageInstance.ShowBottomMenu();
           
            MessagingCenter.Subscribe<ObservationBaseItem>(this, "MESSAGING_CENTER_BOOST_THE_CHANGE_VIEW_MORE", BindingContext.SeeMore);
            MessagingCenter.Subscribe<BCProjectItem>(this, "MESSAGING_CENTER_BOOST_THE_CHANGE_DETAIL_PROJECT", BindingContext.ProjectDetail);            
            // Senders of this message pass the Application; UpdateVisibility treats a non-null
            // sender as the end of a load and does not reload.
            MessagingCenter.Subscribe<Application, bool>(this, "MESSAGING_CENTER_BOOST_THE_CHANGE_ACTIVITY_LIST_VISIBILITY", UpdateVisibility);            
        }
        
        protected override void OnDisappearing()
		{
            BCActivityViewModel.UpdateOSAppTheme -= App_UpdateOSAppTheme;
			// The unsubscribe calls use the same sender types and message names as the
			// subscriptions, or they would not match.
			MessagingCenter.Unsubscribe<Application, bool>(this, "MESSAGING_CENTER_BOOST_THE_CHANGE_ACTIVITY_LIST_VISIBILITY");
			MessagingCenter.Unsubscribe<ObservationBaseItem>(this, "MESSAGING_CENTER_BOOST_THE_CHANGE_VIEW_MORE");
			MessagingCenter.Unsubscribe<BCProjectItem>(this, "MESSAGING_CENTER_BOOST_THE_CHANGE_DETAIL_PROJECT");
			base.OnDisappearing();
		}

        /// <summary>
        /// Example: showContributions is true and ContributionsPageItem is null; the lifted
        /// comparison null &gt; 0 is false, so the list is hidden and NotContributions is shown.
        /// </summary>
        private async void UpdateVisibility(Application application, bool showContributions)
        {
            // The message comes at the end of every load of the view model: loading again for it
            // would send the message again, without end. Only the direct calls (no sender) load.
            if (application == null)
            {
                // Cancels any load still running on the shared token source and replaces the
                // source, so only this latest load keeps a live token.
                ViewModel.loadingCancellationTS?.Cancel();
                ViewModel.loadingCancellationTS = new CancellationTokenSource();
                await BindingContext.UpdateCurrentFilterResults(ViewModel.loadingCancellationTS.Token, false);
            }
            // Cleared after the optional reload, whether or not a reload ran.
            BindingContext.IsLoading = false;

            if (showContributions)
            {                
                this.ContributionsFrame.BorderColor = (Color)Application.Current.Resources["ColorWhiteBoostTheChange"];
                this.NotificationsFrame.BorderColor = (Color)Application.Current.Resources["ColorBlackBoostTheChange"];
                // The two branches mirror each other: the selected frame gets the white border,
                // the other the black one, and exactly one of the list and the two labels stays
                // visible.
                if (this.BindingContext.ContributionsPageItem?.Items.Count > 0)
                {
                    this.BCScrollableFlowListView.FlowItemsSource = this.BindingContext.ContributionsPageItem.Items;
                    this.BCScrollableFlowListView.IsVisible = true;
                    this.NotContributions.IsVisible = false;
                    this.NotNotifications.IsVisible = false;
                }
                else
                {
                    this.BCScrollableFlowListView.IsVisible = false;
                    this.NotContributions.IsVisible = true;
                    this.NotNotifications.IsVisible = false;
                }
            }
            else
            {
                this.ContributionsFrame.BorderColor = (Color)Application.Current.Resources["ColorBlackBoostTheChange"];
                this.NotificationsFrame.BorderColor = (Color)Application.Current.Resources["ColorWhiteBoostTheChange"];
                if (this.BindingContext.NotificationsPageItem?.Items.Count > 0)
                {
                    this.BCScrollableFlowListView.FlowItemsSource = this.BindingContext.NotificationsPageItem.Items;
                    this.BCScrollableFlowListView.IsVisible = true;
                    this.NotNotifications.IsVisible = false;
                    this.NotContributions.IsVisible = false;
                }
                else
                {
                    this.BCScrollableFlowListView.IsVisible = false;
                    this.NotNotifications.IsVisible = true;
                    this.NotContributions.IsVisible = false;
                }
            }
        }

        /// <summary>
        /// Reapplies the dark status bar whenever the view model reports an OS theme change, so the
        /// style does not follow the system theme.
        /// </summary>
        private void App_UpdateOSAppTheme(object sender, OSAppTheme e)
        {
            this.statusBarStyleManager.SetDarkTheme();
        }

        /// <summary>
        /// Cancels the current load and starts a filtered reload under a new token; the returned
        /// task is not awaited, so the handler returns before the load ends.
        /// </summary>
        private void SubCategoyGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            this.ViewModel.loadingCancellationTS?.Cancel();
            this.ViewModel.loadingCancellationTS = new CancellationTokenSource();
            this.BindingContext.UpdateCurrentFilterResults(this.ViewModel.loadingCancellationTS.Token, false);
        }

        private void NotificationsFrame_Tapped(object sender, EventArgs e)
        {
            NotificationsTappAsync();
        }
        public async void NotificationsTappAsync()
        {
            this.BindingContext.ContributionsShown = false;
            // Reuses the current token, or None when there is no token source; UpdateVisibility
            // below then cancels that source and reloads under a new one.
            await this.BindingContext.UpdateCurrentFilterResults(this.ViewModel?.loadingCancellationTS?.Token ?? CancellationToken.None, false);
            this.ContributionsFrame.BorderColor = (Color)Application.Current.Resources["ColorBlackBoostTheChange"];
            this.NotificationsFrame.BorderColor = (Color)Application.Current.Resources["ColorWhiteBoostTheChange"];
            this.BindingContext.UpdateNotifications();
            UpdateVisibility(null, false);
            // Records a page view for the notifications tab once the list has been switched.
            PageTrackFactory.SetAnalyticsPageView("/btc/notifications", "Boost the change: Notifications", null);
        }

        private void ContributionsFrame_Tapped(object sender, EventArgs e)
        {
            ContributionsTappAsync();
        }
        public async void ContributionsTappAsync()
        {
            this.BindingContext.ContributionsShown = true;
            // Same sequence as the notifications tap, with the flag set to true and the
            // contributions frame highlighted.
            await this.BindingContext.UpdateCurrentFilterResults(this.ViewModel?.loadingCancellationTS?.Token ?? CancellationToken.None, false);
            this.ContributionsFrame.BorderColor = (Color)Application.Current.Resources["ColorWhiteBoostTheChange"];
            this.NotificationsFrame.BorderColor = (Color)Application.Current.Resources["ColorBlackBoostTheChange"];
            this.BindingContext.UpdateNotifications();
            UpdateVisibility(null, true);
            PageTrackFactory.SetAnalyticsPageView("/btc/contributions", "Boost the change: Contributions", null);
        }

        /// <summary>
        /// Closing opens the home page through the page service from Facades and completes at once.
        /// </summary>
        public Task Close()
        {
            IPageService pageService = Facades.Get<IPageService>();
            pageService.OpenInetHome(true);
            return Task.CompletedTask;
        }
        private void ExploreClicked(object sender, EventArgs e)
        {
            // Each tap pushes a new explore page with its own new view model.
            BCExplorePage page = new BCExplorePage
            {
                BindingContext = new BCExploreViewModel(),
            };            
            Navigation.PushAsync(page);
        }
    }
}
