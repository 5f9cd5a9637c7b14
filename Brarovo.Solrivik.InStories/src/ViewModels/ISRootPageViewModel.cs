/*
 * Drives a tabbed root screen by choosing which navigation page is shown as CurrentPage. The four
 * button commands call NavigateToAsync, which logs any failure, and that calls
 * NavigateToPageAsync. For feed, search, profile and notification, NavigateToPageAsync builds the
 * page and its view model once, caches them in fields and reuses them on later calls. The feed
 * detail and publish-filter pages are built on every call from the string param. Each navigation
 * also sets the tab opacities and the profile flag, then pops the chosen stack to its root.
 * CleanPages drops the cached tabs so the next navigation rebuilds them.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Brarovo.Solrivik.InStories.Model;
using Brarovo.Solrivik.InStories.Pages;
using Brarovo.Solrivik.InStories.Services;
using Brarovo.Solrivik.Comun.Pages;
using Brarovo.Solrivik.InStories.Constants;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.InStories.Service.Services;
using Brarovo.Solrivik.InStories.Service.Request;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.InStories.ViewModels
{
    public class ISRootPageViewModel : BaseViewModel, IDisposable
    {
        #region Attributes
        /// <summary>
        /// This field is static, so every ISRootPageViewModel instance shares one gate. On Android,
        /// navigations from any instance run through it.
        /// </summary>
        private static readonly LastTaskWins lastTaskWins = new LastTaskWins();

        /// <summary>
        /// These hold cached tab pages. Each is null until its first navigation and becomes null
        /// again after CleanPages.
        /// </summary>
        private ISFeedPage isFeedPage;
        private ISSearchPage isSearchPage;
        private ISProfilePage isProfilePage;
        private ISNotificationPage isNotificationPage;
        private ISFeedDetailPage isFeedDetailPage;

        /// <summary>
        /// Each wrapper is created with its page and cleared with it in CleanPages, so a page and
        /// its wrapper stay paired.
        /// </summary>
        private CustomNavigationPage customNavigationISFeedPage;
        private CustomNavigationPage customNavigationISSearchPage;
        private CustomNavigationPage customNavigationISProfilePage;
        private CustomNavigationPage customNavigationISNotificationPage;
        private CustomNavigationPage customNavigationISFeedDetailPage;

        /// <summary>
        /// This is the navigation page on screen. ResetCurrentNavigationStackAndNavigateToAsync
        /// reads it as a NavigationPage.
        /// </summary>
        private Page currentPage;
        /// <summary>
        /// NavigateToPageAsync sets the selected tab to 1 and the others to 0.5. The profile tab
        /// has no opacity and uses isProfileSelected instead.
        /// </summary>
        private double feedOpacity;
        private double searchOpacity;
        private double notificationOpacity;
        private bool isProfileSelected;

        private GecoUserItem gecoUserItem;
        private bool isUserActivated;
        #endregion

        #region Properties
        public Page CurrentPage
        {
            get => currentPage;
            set => SetProperty(ref currentPage, value);
        }
        public double FeedOpacity
        {
            get => feedOpacity;
            set => SetProperty(ref feedOpacity, value);
        }
        public double SearchOpacity
        {
            get => searchOpacity;
            set => SetProperty(ref searchOpacity, value);
        }
        public double NotificationOpacity
        {
            get => notificationOpacity;
            set => SetProperty(ref notificationOpacity, value);
        }
        public bool IsProfileSelected
        {
            get => isProfileSelected;
            set => SetProperty(ref isProfileSelected, value);
        }
        public GecoUserItem GecoUserItem
        {
            get => gecoUserItem;
            set => SetProperty(ref gecoUserItem, value);
        }
        public bool IsUserActivated
        {
            get => isUserActivated;
            set => SetProperty(ref isUserActivated, value);
        }

        public ICommand FeedButtonCommand { get; set; }
        public ICommand SearchButtonCommand { get; set; }
        public ICommand NotificationButtonCommand { get; set; }
        public ICommand ProfileButtonCommand { get; set; }

        #endregion

        #region Constructors
        /// <summary>
        /// The constructor runs ReloadUserData, so GecoUserItem is set before a profile navigation
        /// reads GecoUserItem.IdGecoUser.
        /// </summary>
        public ISRootPageViewModel() : base(null)
        {
            FeedButtonCommand = new Command(FeedButtonCommandHandler);
            SearchButtonCommand = new Command(SearchButtonCommandHandler);
            NotificationButtonCommand = new Command(NotificationButtonCommandHandler);
            ProfileButtonCommand = new Command(ProfileButtonCommandHandler);

            ReloadUserData();
        }

        #endregion

        #region ButtonsCommandHandlers

        /// <summary>
        /// The returned task is not awaited. NavigateToAsync catches and logs its own exceptions,
        /// so the command never sees them.
        /// </summary>
        void ProfileButtonCommandHandler()
        {
            NavigateToAsync(typeof(ISProfilePage)).ConfigureAwait(false);
        }

        void NotificationButtonCommandHandler()
        {
            NavigateToAsync(typeof(ISNotificationPage)).ConfigureAwait(false);
        }

        void SearchButtonCommandHandler()
        {
            NavigateToAsync(typeof(ISSearchPage)).ConfigureAwait(false);
        }

        void FeedButtonCommandHandler()
        {
            NavigateToAsync(typeof(ISFeedPage)).ConfigureAwait(false);
        }

        /// <summary>
        /// If CurrentPage is not a NavigationPage, for example null before the first navigation,
        /// the reset is skipped. The switch then runs on the main thread. Exceptions are logged and
        /// not rethrown, so callers get a completed task.
        /// </summary>
        public async Task ResetCurrentNavigationStackAndNavigateToAsync(Type pageType, bool initialize = true)
        {
            try
            {
                var navigationPage = CurrentPage as NavigationPage;
                if (navigationPage != null)
                {
                    PageUtils.ResetNavigationStack(navigationPage.Navigation, navigationPage.RootPage);
                }
                await Device.InvokeOnMainThreadAsync(async () =>
                {
                    await NavigateToPageAsync(pageType, initialize);
                });
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Callers never get an exception from this method, because failures are only written to
        /// the log.
        /// </summary>
        public async Task NavigateToAsync(Type pageType, bool initialize = true, string param = null)
        {
            try
            {
                await NavigateToPageAsync(pageType, initialize, param);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        #endregion

        #region Navigation
        /// <summary>
        /// Each known page type picks a navigation page and sets the tab flags. For example,
        /// ISSearchPage gives IsProfileSelected false, SearchOpacity 1, and FeedOpacity and
        /// NotificationOpacity 0.5.
        /// </summary>
        private async Task NavigateToPageAsync(Type pageType, bool initialize = true, string param = null)
        {
            CustomNavigationPage navigationPage = null;

            if (pageType == typeof(ISFeedPage))
            {
                if (isFeedPage == null)
                {
                    isFeedPage = new ISFeedPage()
                    {
                        BindingContext = new ISFeedPageViewModel()
                    };
                    customNavigationISFeedPage = new CustomNavigationPage(isFeedPage);
                }

                IsProfileSelected = false;
                FeedOpacity = 1;
                NotificationOpacity = SearchOpacity = 0.5;

                // The Initialize flag is passed to the page on every visit, and ScrollUp runs each
                // time, including when the feed tab is selected again.
                isFeedPage.Initialize = initialize;
                navigationPage = customNavigationISFeedPage;
                isFeedPage.ScrollUp();
            }
            else if (pageType == typeof(ISSearchPage))
            {
                if (isSearchPage == null)
                {
                    isSearchPage = new ISSearchPage()
                    {
                        BindingContext = new ISSearchViewModel()
                    };
                    customNavigationISSearchPage = new CustomNavigationPage(isSearchPage);
                }

                IsProfileSelected = false;
                SearchOpacity = 1;
                NotificationOpacity = FeedOpacity = 0.5;
                navigationPage = customNavigationISSearchPage;
            }
            else if (pageType == typeof(ISProfilePage))
            {
                // Passing initialize false throws away the cached profile page, so the branch
                // below builds a new one.
                if (!initialize)
                {
                    isProfilePage = null;
                }
                if (isProfilePage == null)
                {
                    // This load is not awaited, so the profile view model is built at once from
                    // the current GecoUserItem. When the load finishes, it reloads the existing
                    // GecoUserItem in place, or creates one if it is null.
                    LoadGecoUserInfoAsync().ConfigureAwait(false);
                    isProfilePage = new ISProfilePage()
                    {
                        BindingContext = new ISProfileViewModel(GecoUserItem, true)
                    };
                    customNavigationISProfilePage = new CustomNavigationPage(isProfilePage);
                }

                IsProfileSelected = true;
                NotificationOpacity = FeedOpacity = SearchOpacity = 0.5;
                navigationPage = customNavigationISProfilePage;
            }
            else if (pageType == typeof(ISNotificationPage))
            {
                if (isNotificationPage == null)
                {
                    isNotificationPage = new ISNotificationPage()
                    {
                        BindingContext = new ISNotificationViewModel()
                    };
                    customNavigationISNotificationPage = new CustomNavigationPage(isNotificationPage);
                }

                IsProfileSelected = false;
                FeedOpacity = SearchOpacity = 0.5;
                NotificationOpacity = 1;
                navigationPage = customNavigationISNotificationPage;
            }
            else if (pageType == typeof(ISFeedDetailPage))
            {
                // A new detail page and wrapper replace the previous ones on every call. param
                // goes to the view model.
                isFeedDetailPage = new ISFeedDetailPage()
                {
                    BindingContext = new ISFeedDetailViewModel(param)
                };
                customNavigationISFeedDetailPage = new CustomNavigationPage(isFeedDetailPage);

                IsProfileSelected = false;
                SearchOpacity = NotificationOpacity = FeedOpacity = 0.5;
                navigationPage = customNavigationISFeedDetailPage;
            }
            else if (pageType == typeof(ISPublishFilterPhotoPage))
            {
                // This page is not kept in a field, so neither CleanPages nor Dispose ever reaches
                // it.
                var custom = new CustomNavigationPage(
                    new ISPublishFilterPhotoPage()
                    {
                        BindingContext = new ISPublishFilterPhotoViewModel(param)
                    });

                IsProfileSelected = false;
                SearchOpacity = NotificationOpacity = FeedOpacity = 0.5;
                navigationPage = custom;
            }

            // A pageType that matches no branch leaves navigationPage null. CurrentPage then stays
            // as it was, and no tab flag changes.
            if (navigationPage != null)
            {
                // On Android the stack is popped before CurrentPage changes, followed by a 1 ms
                // delay inside the gate. Other platforms set CurrentPage first and pop afterwards.
                if (Device.RuntimePlatform == Device.Android)
                // by default last task wins by canceling the precedent ones
                    await lastTaskWins.TryRunAsync(async () =>
                    {
                        await NavigateToRootAsync(navigationPage);
                        CurrentPage = navigationPage;
                        await Task.Delay(1);
                    });
                else
                {
                    CurrentPage = navigationPage;
                    await NavigateToRootAsync(navigationPage);
                }
            }
        }

        /// <summary>
        /// A stack of one page or fewer is already at its root, so the method returns without
        /// calling PopToRootAsync.
        /// </summary>
        private async Task NavigateToRootAsync(CustomNavigationPage navigationPage)
        {
            if (navigationPage.Navigation.NavigationStack.Count <= 1)
            {
                return;
            }
            await navigationPage.Navigation.PopToRootAsync();
        }
        #endregion
        
        /// <summary>
        /// Only the feed and profile pages are disposed before the fields are cleared. The detail
        /// page fields are left as they are.
        /// </summary>
        public void CleanPages()
        {
            isFeedPage?.Dispose();
            isProfilePage?.Dispose();

            // Clean pages, so next time we initialize we have all fresh
            isFeedPage = null;
            isSearchPage = null;
            isProfilePage = null;
            isNotificationPage = null;
            customNavigationISFeedPage = null;
            customNavigationISSearchPage = null;
            customNavigationISProfilePage = null;
            customNavigationISNotificationPage = null;
        }

        /// <summary>
        /// IsUserActivated is copied from IsSiteActivated at call time. It changes again only when
        /// this method runs again.
        /// </summary>
        public void ReloadUserData()
        {
            GecoUserItem = new GecoUserItem(Facades.Get<IInStoriesUserService>().OwnUser);
            IsUserActivated = GecoUserItem.IsSiteActivated;
        }

        /// <summary>
        /// This replaces the Navigation held by the base view model, which the constructor started
        /// with null.
        /// </summary>
        public void UpdateNavigation(INavigation navigation)
        {
            Navigation = navigation;
        }

        /// <summary>
        /// The user is fetched by the current IdGecoUser. When GecoUserItem already exists, Reload
        /// keeps the same instance, so anything bound to it keeps its reference.
        /// </summary>
        async Task LoadGecoUserInfoAsync()
        {
            var getUserService = DependencyService.Get<IGecoUserService>();
            var gecoUser = await getUserService.GetGecoUserAsync(new GecoUserRequest(GecoUserItem.IdGecoUser), true);

            if (GecoUserItem == null)
            {
                GecoUserItem = new GecoUserItem(gecoUser);
            }
            else
            {
                GecoUserItem.Reload(gecoUser);
            }
        }

        /// <summary>
        /// This disposes the feed, search and profile pages, but leaves the fields set and does not
        /// touch notification or detail pages.
        /// </summary>
        public void Dispose()
        {
            isFeedPage?.Dispose();
            isSearchPage?.Dispose();
            isProfilePage?.Dispose();
        }
    }
}
