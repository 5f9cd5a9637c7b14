/*
 * Runs the stories feed page, whose lifecycle overrides hook it to static menu events,
 * MessagingCenter messages and the navigation bar, then unhook most of them again.
 * OnFirstAppearing and OnAppearing both set Initialize to true, and the scroll-to-top and feed
 * fetch in OnAppearing run only while it is false. OnDisappearing always drops the visible-video
 * subscription. It removes the menu and badge handlers, and any impersonation header, only when
 * the last page on the navigation stack is an ISFeedPage. Keyboard changes shift the navigation
 * bar on Android, and the search entry pushes a search page built from its text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.InStories.ContentViews;
using Brarovo.Solrivik.InStories.Factory;
using Brarovo.Solrivik.InStories.Model;
using Brarovo.Solrivik.InStories.Service.Utils;
using Brarovo.Solrivik.InStories.Services;
using Brarovo.Solrivik.InStories.Utils;
using Brarovo.Solrivik.InStories.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.InStories.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ISFeedPage : ISFeedPageXaml
    {
        /// <summary>
        /// Static, so it is shared by every instance: raising it calls OnNotificationsResult on
        /// each feed page still subscribed.
        /// </summary>
        public static EventHandler<bool> NotificationsBadgeEvent;

        /// <summary>
        /// Setting it to false from outside makes the next OnAppearing scroll to top and fetch
        /// feeds again.
        /// </summary>
        public bool Initialize { get; set; } = false;
        readonly IImpersonationService impersonationService = DependencyService.Get<IImpersonationService>();
        /// <summary>
        /// Becomes false after the first OnAppearing that has a binding context, so the Android
        /// navigation bar reset runs only on later appearances.
        /// </summary>
        bool IsFirstAppearing = true;

        public ISFeedPage()
        {
            InitializeComponent();

            // Sent with this page as sender from the constructor, before any of this page's own
            // subscriptions are made.
            MessagingCenter.Instance.Send(this, "MESSAGING_CENTER_INSTORIES_UNSUBSCRIBE");
        }

        protected override void OnFirstAppearing()
        {
            base.OnFirstAppearing();

            BindingContext?.Init();

            MessagingCenter.Instance.SubscribeOnThreadSafe<string>(this, "SCROLL_TOP", (sender) =>
            {
                ScrollUp();
            });

            Initialize = true;

            FeedVideoGrid.IsMuted = true;

            // Replaces the shared dictionary with an empty one, dropping any entries it held.
            Globals.FeedVideoInStories = new Dictionary<string, int>();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // These handlers are added on every appearance but removed in OnDisappearing only
            // under the navigation stack check there.
            InStoriesMenu.ScrollToEvent += ScrollToEvent;
            InStoriesMenu.OpenSeachBarEvent += OpenSeachBarEvent;
            NotificationsBadgeEvent += OnNotificationsResult;
            BindingContext.ReloadUserData();

            if (BindingContext != null)
            {
                MessagingCenter.Subscribe<Application, bool>(this, "MESSAGING_CENTER_INSTORIES_SHOW_NOTIFICATIONS_BADGE", OnNotificationsResult);
                new NavigationBarConfiguration(
                                leftAction: InStoriesNavigationBar.NavigationAction.Back,
                                rightAction: InStoriesNavigationBar.NavigationAction.None,
                                rightSecondaryAction: InStoriesNavigationBar.NavigationAction.None,
                                rightTertiaryAction: InStoriesNavigationBar.NavigationAction.None
                    ).Configure(NavigationBar);

                // Restores a zero margin on Android, undoing the -30 top margin that
                // OnKeyboardStatusChanged may have set.
                if (!IsFirstAppearing)
                {
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        NavigationBar.WindowLimitsDroid = false;
                        NavigationBar.Margin = new Thickness(0);

                    }
                }

                if (BindingContext.GecoUserItem != null)
                {
                    ContentViewInStoriesMenu.ImpersonationIconIsVisible = BindingContext.GecoUserItem.IsImpersonating;
                }

                IsFirstAppearing = false;
            }

            SearchEntry.Text = string.Empty;

            // Paired with the unconditional unsubscribe in OnDisappearing, so one subscription
            // exists per visible period.
            MessagingCenter.Instance.SubscribeOnThreadSafe<ScrollableFlowListView>(this, "MESSAGING_CENTER_FLOWLISTVIEW_VISIBLE_VIDEO_CHANGED", ViewModel.OnScrollEndedCommandHandler);

            if (!Initialize)
            {
                ScrollUp();

                // The fetch is started without awaiting it, so OnAppearing continues before the
                // feed arrives.
                BindingContext?.GetFeedsAsync(false);
            }

            // A non-negative index marks a pending item to reveal. For example, 3 scrolls to the
            // fourth feed item, or to null if there are fewer items. It is then reset to -1 so
            // this runs once.
            if (BindingContext?.FeedPageItem != null
                && BindingContext.FeedPageItem.IndexiOSHackVisibility >= 0)
            {
                FeedFlowListView.FlowScrollTo(FeedFlowListView.FlowItemsSource?.Cast<FeedItem>().ElementAtOrDefault(BindingContext.FeedPageItem.IndexiOSHackVisibility), ScrollToPosition.MakeVisible, false);
                BindingContext.FeedPageItem.IndexiOSHackVisibility = -1;
            }

            Initialize = true;
            FeedFlowListView.IsShown = true;
        }

        protected override void OnDisappearing()
        {
            FeedFlowListView.IsShown = false;

            FeedVideoGrid.ActiveVideo?.StopVideo();

            MessagingCenter.Instance.UnsubscribeOnThreadSafe<ScrollableFlowListView>(this, "MESSAGING_CENTER_FLOWLISTVIEW_VISIBLE_VIDEO_CHANGED");

            FeedFlowListView.OnDisappearing();

            if (Navigation?.NavigationStack?.Last() is ISFeedPage)
            {
                InStoriesMenu.ScrollToEvent -= ScrollToEvent;
                InStoriesMenu.OpenSeachBarEvent -= OpenSeachBarEvent;
                NotificationsBadgeEvent -= OnNotificationsResult;
                MessagingCenter.Unsubscribe<Application, bool>(this, "MESSAGING_CENTER_INSTORIES_SHOW_NOTIFICATIONS_BADGE");

                // Impersonation is dropped only if the shared header store still carries the
                // impersonation header.
                if (Facades.Get<IHeadersStore>().HasHeader("X-Impersonation-Id"))
                {
                    impersonationService.RemoveIdentityImpersonation(false);
                }
            }

            base.OnDisappearing();
        }

        public void ScrollUp()
        {
            // The == true comparison treats a null binding context or feed page item like an empty
            // list, so no scroll happens.
            if (BindingContext?.FeedPageItem?.FeedItems.IsNotNullOrEmpty() == true)
            {
                FeedFlowListView.ScrollToTop(true);
            }
        }

        void OnSerchKeyboardPressed(object sender, EventArgs e)
        {
            var searchPage = InStoriesPageFactory.CreateSearchPage(SearchEntry.Text);
            Navigation.PushAsync(searchPage);
        }

        protected override void OnKeyboardStatusChanged(KeyboardStatus keyboardStatus)
        {
            base.OnKeyboardStatusChanged(keyboardStatus);

            if (keyboardStatus == KeyboardStatus.Opened ||
                keyboardStatus == KeyboardStatus.Opening)
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    // Lifts the bar 30 units on Android while the keyboard is opening or open.
                    NavigationBar.Margin = new Thickness(0, -30, 0, 0);
                }
            }

            // Closing matches on any platform and Closed only on Android, but the inner check
            // limits the reset to Android anyway.
            if ((keyboardStatus == KeyboardStatus.Closing ||
                (Device.RuntimePlatform == Device.Android && keyboardStatus == KeyboardStatus.Closed)))
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    NavigationBar.WindowLimitsDroid = false;
                    NavigationBar.Margin = new Thickness(0);

                }
            }
        }

        /// <summary>
        /// The only place the SCROLL_TOP subscription made in OnFirstAppearing is removed.
        /// </summary>
        public void Dispose()
        {
            MessagingCenter.Instance.UnsubscribeOnThreadSafe<string>(this, "SCROLL_TOP");
        }

        void ScrollToEvent(object sender, EventArgs e)
        {
            // Queues the scroll on the main thread, so the menu may raise the event from any
            // thread. Unlike ScrollUp, it scrolls even when the feed is empty.
            Device.BeginInvokeOnMainThread(() =>
            {
                FeedFlowListView.ScrollToTop(true);
            });
        }

        private void OpenSeachBarEvent(object sender, bool open)
        {
            SearchGrid.IsVisible = open;
        }

        /// <summary>
        /// Serves both the static NotificationsBadgeEvent and the badge MessagingCenter message,
        /// which share this signature.
        /// </summary>
        public void OnNotificationsResult(object sender, bool showBadge)
        {
            ContentViewInStoriesMenu.ShowNotificationsBadge = showBadge;
        }
    }
}
