/*
 * A shell view model that switches the app's main section when a header button is pressed. Each
 * command calls NavigateToAsync with a page type. NavigateToPageAsync then builds a new page with
 * a new view model, sets the chosen header icon's opacity to 1 and every other icon to 0.5, and
 * wraps the page in a new CustomNavigationPage. It trims that navigation page back to its root and
 * publishes it as CurrentPage. On Android that last step goes through a static LastTaskWins shared
 * by all instances. The download page type instead opens a modal and leaves the section unchanged,
 * and navigation errors are logged rather than thrown.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Pages;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.WeShare.Model;
using Brarovo.Solrivik.WeShare.Pages;
using Brarovo.Solrivik.WeShare.Service;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.ViewModels
{
    public class WSRootPageViewModel : WSBaseViewModel
    {
        #region Public Properties
        /// <summary>
        /// The navigation page shown as the current section. Each successful navigation replaces it
        /// with a newly built CustomNavigationPage.
        /// </summary>
        public Page CurrentPage
        {
            get { return currentPage; }
            set { SetProperty(ref currentPage, value); }
        }

        /// <summary>
        /// Starts true. Activity pages set it to true and car-share pages set it to false, while
        /// Home and Profile leave it as it was.
        /// </summary>
        public bool IsActivityClicked
        {
            get
            {
                return isActivityClicked;
            }

            set
            {
                SetProperty(ref isActivityClicked, value);
            }
        }
        #endregion

        #region Flags Header
        /// <summary>
        /// The header icon opacities share one rule: every navigation branch sets the active icon
        /// to 1 and the other seven to 0.5. Until the first navigation, all of them hold the double
        /// default of 0.
        /// </summary>
        public double HomeOpacity
        {
            get
            {
                return homeOpacity;
            }

            set
            {
                SetProperty(ref homeOpacity, value);
            }
        }

        public double ActivityHomeOpacity
        {
            get
            {
                return activityHomeOpacity;
            }

            set
            {
                SetProperty(ref activityHomeOpacity, value);
            }
        }

        public double OnlineEventsOpacity
        {
            get
            {
                return onlineEventsOpacity;
            }

            set
            {
                SetProperty(ref onlineEventsOpacity, value);
            }
        }

        public double ActivityMyAreaOpacity
        {
            get
            {
                return activityMyAreaOpacity;
            }

            set
            {
                SetProperty(ref activityMyAreaOpacity, value);
            }
        }

        public double CarShareHomeOpacity
        {
            get
            {
                return carShareHomeOpacity;
            }

            set
            {
                SetProperty(ref carShareHomeOpacity, value);
            }
        }

        public double CarShareExpressOpacity
        {
            get
            {
                return carShareExpressOpacity;
            }

            set
            {
                SetProperty(ref carShareExpressOpacity, value);
            }
        }

        public double CarShareMyAreaOpacity
        {
            get
            {
                return carShareMyAreaOpacity;
            }

            set
            {
                SetProperty(ref carShareMyAreaOpacity, value);
            }
        }

        public double ProfileOpacity
        {
            get
            {
                return profileOpacity;
            }

            set
            {
                SetProperty(ref profileOpacity, value);
            }
        }
        #endregion

        /// <summary>
        /// These have public setters, but this class assigns them only in the constructor.
        /// </summary>
        public ICommand HomeButtonCommand { get; set; }
        public ICommand ProfileButtonCommand { get; set; }
        public ICommand ActivityHomeButtonCommand { get; set; }
        public ICommand ActivityOnlineEventsCommand { get; set; }
        public ICommand ActivityMyAreaButtonCommand { get; set; }
        public ICommand CarShareHomeButtonCommand { get; set; }
        public ICommand CarShareExpressButtonCommand { get; set; }
        public ICommand CarShareMyAreaButtonCommand { get; set; }

        IConfigurationService configurationService = DependencyService.Get<IConfigurationService>();

        /// <summary>
        /// Used by DownloadAttachment to get a file name for a URL before the download modal opens.
        /// </summary>
        IDownloadService downloadService = DependencyService.Get<IDownloadService>();

        /// <summary>
        /// Static, so every instance of this view model shares it. On Android, each section switch
        /// is passed to its TryRunAsync.
        /// </summary>
        private static readonly LastTaskWins lastTaskWins = new LastTaskWins();

        private bool isActivityClicked = true;

        public WSRootPageViewModel()
        {
#pragma warning disable 612

            // Each command ties one header button to one page type through its handler. Warning
            // 612, the use of a member marked obsolete, is suppressed around these assignments.
            HomeButtonCommand = new Command(HomeButtonCommandHandler);
            ActivityHomeButtonCommand = new Command(ActivityHomeButtonCommandHandler);
            ActivityOnlineEventsCommand = new Command(ActivityOnlineEventsCommandHandler);
            ActivityMyAreaButtonCommand = new Command(ActivityMyAreaButtonCommandHandler);
            CarShareHomeButtonCommand = new Command(CarShareHomeButtonCommandHandler);
            CarShareExpressButtonCommand = new Command(CarShareExpressButtonCommandHandler);
            CarShareMyAreaButtonCommand = new Command(CarShareMyAreaButtonCommandHandler);
            ProfileButtonCommand = new Command(ProfileButtonCommandHandler);

#pragma warning restore
        }

        #region Views
        /// <summary>
        /// Each field holds the last page built for its section. Every navigation overwrites the
        /// matching field with a new page, so a section page is never reused.
        /// </summary>
        WSHomePage wsHomePage;
        WSProfilePage wsProfilePage;
        WSShareActivityPage wsShareActivityPage;
        WSActivityResultsDetailPage wsActivityResultsDetailPage;
        WSMyAreaPage wsMyAreaPage;
        WSActivityResultsPage wsActivityResultsPage;
        WSShareCarPage wsShareCarPage;
        WSShareCarResultDetailPage wsShareCarResultDetail;
        WSExpressTripSearchPage wsExpressTripSearchPage;
        WSNextTripsPage wsNextTripPage;


        CustomNavigationPage customNavigationWS;
        #endregion


        #region ContentPage

        private Xamarin.Forms.Page currentPage;
        private double homeOpacity;
        private double activityHomeOpacity;
        private double onlineEventsOpacity;
        private double activityMyAreaOpacity;
        private double carShareHomeOpacity;
        private double carShareExpressOpacity;
        private double carShareMyAreaOpacity;
        private double profileOpacity;
        #endregion

        /// <summary>
        /// The public entry point. Any exception from building, trimming or switching pages is
        /// logged and swallowed here, so the fire-and-forget command handlers never surface a
        /// failure. The parameters string carries an item id for detail pages or a URL for the
        /// download page.
        /// </summary>
        public async Task NavigateToAsync(Type pageType, string parameters = null, bool initialize = true)
        {
            try
            {
                await NavigateToPageAsync(pageType, parameters, initialize);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// The page type is matched by exact equality. A type not listed here leaves navigationPage
        /// null, so CurrentPage and the header flags stay as they were.
        /// </summary>
        async Task NavigateToPageAsync(Type pageType, string parameters = null, bool initialize = true)
        {
            CustomNavigationPage navigationPage = null;

            if (pageType == typeof(WSHomePage))
            {
                wsHomePage = new WSHomePage()
                {
                    BindingContext = new WSHomeViewModel()
                };

                // Flags Headers
                HomeOpacity = 1;
                // A chained assignment evaluates right to left, giving all seven other icons 0.5.
                // The Home branch does not change IsActivityClicked.
                CarShareExpressOpacity = ProfileOpacity = CarShareMyAreaOpacity = CarShareHomeOpacity = ActivityMyAreaOpacity = OnlineEventsOpacity = ActivityHomeOpacity = 0.5;

                navigationPage = new CustomNavigationPage(wsHomePage);

            }
            else if (pageType == typeof(WSShareActivityPage))
            {
                wsShareActivityPage = new WSShareActivityPage()
                {
                    BindingContext = new WSShareActivityViewModel()
                };

                // Flags Headers
                ActivityHomeOpacity = 1;
                IsActivityClicked = true;
                CarShareExpressOpacity = ProfileOpacity = CarShareMyAreaOpacity = CarShareHomeOpacity = ActivityMyAreaOpacity = OnlineEventsOpacity = HomeOpacity = 0.5;

                navigationPage = new CustomNavigationPage(wsShareActivityPage);
            }
            else if (pageType == typeof(WSMyAreaPage))
            {
                wsMyAreaPage = new WSMyAreaPage()
                {
                    BindingContext = new WSMyAreaViewModel()
                };

                // Flags Headers
                ActivityMyAreaOpacity = 1;
                IsActivityClicked = true;
                CarShareExpressOpacity = ProfileOpacity = CarShareMyAreaOpacity = CarShareHomeOpacity = OnlineEventsOpacity = ActivityHomeOpacity = HomeOpacity = 0.5;


                navigationPage = new CustomNavigationPage(wsMyAreaPage);
            }
            else if (pageType == typeof(WSShareCarPage))
            {
                wsShareCarPage = new WSShareCarPage()
                {
                    BindingContext = new WSShareCarViewModel()
                };

                // Flags Headers
                CarShareHomeOpacity = 1;
                IsActivityClicked = false;
                CarShareMyAreaOpacity = ProfileOpacity = CarShareExpressOpacity = ActivityMyAreaOpacity = OnlineEventsOpacity = ActivityHomeOpacity = HomeOpacity = 0.5;

                navigationPage = new CustomNavigationPage(wsShareCarPage);
            }
            else if (pageType == typeof(WSExpressTripSearchPage))
            {
                wsExpressTripSearchPage = new WSExpressTripSearchPage()
                {
                    BindingContext = new WSExpressTripSearchViewModel()
                };

                // Flags Headers
                CarShareExpressOpacity = 1;
                IsActivityClicked = false;
                CarShareMyAreaOpacity = ProfileOpacity = CarShareHomeOpacity = ActivityMyAreaOpacity = OnlineEventsOpacity = ActivityHomeOpacity = HomeOpacity = 0.5;


                navigationPage = new CustomNavigationPage(wsExpressTripSearchPage);
            }
            else if (pageType == typeof(WSNextTripsPage))
            {
                wsNextTripPage = new WSNextTripsPage()
                {
                    BindingContext = new WSNextTripsViewModel()
                };

                // Flags Headers
                CarShareMyAreaOpacity = 1;
                IsActivityClicked = false;
                CarShareExpressOpacity = ProfileOpacity = CarShareHomeOpacity = ActivityMyAreaOpacity = OnlineEventsOpacity = ActivityHomeOpacity = HomeOpacity = 0.5;

                navigationPage = new CustomNavigationPage(wsNextTripPage);
            }
            else if (pageType == typeof(WSProfilePage))
            {
                wsProfilePage = new WSProfilePage()
                {
                    BindingContext = new WSProfileViewModel()
                };

                // Flags Headers
                ProfileOpacity = 1;
                CarShareMyAreaOpacity = CarShareExpressOpacity = CarShareHomeOpacity = ActivityMyAreaOpacity = OnlineEventsOpacity = ActivityHomeOpacity = HomeOpacity = 0.5;


                navigationPage = new CustomNavigationPage(wsProfilePage);
            }
            else if (pageType == typeof(WSShareCarResultDetailPage))
            {
                // The parameters value is passed to the detail view model as its id, together with
                // false. The header highlights the car-share home icon and marks the car-share
                // side.
                wsShareCarResultDetail = new WSShareCarResultDetailPage()
                {
                    BindingContext = new WSShareCarResultDetailViewModel(parameters, false)
                };

                // Flags Headers
                CarShareHomeOpacity = 1;
                IsActivityClicked = false;
                ProfileOpacity = ActivityMyAreaOpacity = CarShareExpressOpacity = CarShareMyAreaOpacity = OnlineEventsOpacity = HomeOpacity = ActivityHomeOpacity = 0.5;
                

                navigationPage = new CustomNavigationPage(wsShareCarResultDetail);
            }
            else if (pageType == typeof(WSActivityResultsDetailPage))
            {
                // ActivityId is set from parameters before the page binds to the view model. The
                // header highlights the activity home icon.
                var activityResultsDetailViewModel = new WSActivityResultsDetailViewModel();
                activityResultsDetailViewModel.ActivityId = parameters;

                wsActivityResultsDetailPage = new WSActivityResultsDetailPage()
                {
                    BindingContext = activityResultsDetailViewModel
                };

                // Flags Headers
                ActivityHomeOpacity = 1;
                IsActivityClicked = true;
                ProfileOpacity = ActivityMyAreaOpacity = CarShareExpressOpacity = CarShareMyAreaOpacity = OnlineEventsOpacity = HomeOpacity = CarShareHomeOpacity = 0.5;
                

                navigationPage = new CustomNavigationPage(wsActivityResultsDetailPage);
            }
            else if (pageType == typeof(WSActivityResultsPage))
            {
                // The online-events button reuses the activity results page and its view model,
                // both built with true and with IsOnlineActivity set, and highlights
                // OnlineEventsOpacity.
                wsActivityResultsPage = new WSActivityResultsPage(true)
                {
                    BindingContext = new WSActivityResultsViewModel(true)
                    {
                        IsOnlineActivity = true
                    }
                };

                // Flags Headers
                OnlineEventsOpacity = 1;
                IsActivityClicked = true;
                CarShareExpressOpacity = ProfileOpacity = CarShareMyAreaOpacity = CarShareHomeOpacity = ActivityMyAreaOpacity = ActivityHomeOpacity = HomeOpacity = 0.5;


                navigationPage = new CustomNavigationPage(wsActivityResultsPage);
            }
            else if (pageType == typeof(WSDownloadPage))
            {
                // The download type never becomes the section page. It opens a download modal for
                // the URL in parameters and leaves navigationPage null, so the CurrentPage update
                // below is skipped.
                await DownloadAttachment(parameters);
                navigationPage = null;
            }

            if (navigationPage != null)
            {
                // Both paths trim the stack first and then set CurrentPage in the same order. On
                // Android the pair runs inside lastTaskWins.TryRunAsync; on other platforms it
                // runs directly.
                if (Device.RuntimePlatform == "Android")
                {
                    // Task Queque for Android
                    await lastTaskWins.TryRunAsync(async () =>
                    {
                        await NavigateToRootAsync(navigationPage);
                        CurrentPage = navigationPage;
                        await Task.Delay(1);
                    });
                }
                else {
                    // Navigate to Page
                    await NavigateToRootAsync(navigationPage);
                    // Update CurrentPage
                    CurrentPage = navigationPage;
                }


            }
        }

        /// <summary>
        /// Leaves only the root page on the given navigation stack. A stack of one page or none is
        /// left untouched.
        /// </summary>
        private async Task NavigateToRootAsync(CustomNavigationPage navigationPage)
        {
            // If there is no page to go Back - Don't do a thing
            if (navigationPage.Navigation.NavigationStack.Count() <= 1)
            {
                return;
            }

            if (Device.RuntimePlatform == "Android")
            {
                // Iterates a ToList copy because RemovePage changes the stack during the loop. For
                // example, with [root, A, B, C] and C current, A and B are removed, and PopAsync
                // then leaves [root].
                foreach (Page p in navigationPage.Navigation.NavigationStack.ToList())
                {
                    if (p != navigationPage.CurrentPage && p != navigationPage.RootPage)
                    {
                        navigationPage.Navigation.RemovePage(p);
                    }
                }

                await navigationPage.Navigation.PopAsync();
            }
            else
            {
                // Non-Android platforms reach the same end state with a single PopToRootAsync.
                await navigationPage.Navigation.PopToRootAsync();
            }
        }

        /// <summary>
        /// Replaces the inherited Navigation, which other view models use to show popups.
        /// </summary>
        public void UpdateNavigation(INavigation navigation)
        {
            Navigation = navigation;
        }

        /// <summary>
        /// Gets a file name for the URL, pairs it with the URL in a DownloadItem, and shows a
        /// WSDownloadPage with IsModal false through the root page. A failure in either step is
        /// logged and not rethrown.
        /// </summary>
        private async Task DownloadAttachment(string url)
        {
            try
            {
                var downloadItem = new DownloadItem(await downloadService.GetFileNameAsync(url), url);
                var downloadModalPage = new WSDownloadPage()
                {
                    BindingContext = new WSDownloadViewModel(downloadItem)
                    {
                        IsModal = false
                    }
                };

                await WSRootPage.CurrentRootPage.ShowModalAsync(downloadModalPage);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Only updates the header flags to match the share-activity branch. It does not navigate
        /// or change IsActivityClicked.
        /// </summary>
        public void ActivateHomeIconMenuShareActivity()
        {
            ActivityHomeOpacity = 1;
            CarShareExpressOpacity = ProfileOpacity = CarShareMyAreaOpacity = CarShareHomeOpacity = ActivityMyAreaOpacity = OnlineEventsOpacity = HomeOpacity = 0.5;

        }

        /// <summary>
        /// Only updates the header flags to match the share-car branch. It does not navigate or
        /// change IsActivityClicked.
        /// </summary>
        public void ActivateHomeIconMenuShareCar()
        {
            CarShareHomeOpacity = 1;
            CarShareMyAreaOpacity = ProfileOpacity = CarShareExpressOpacity = ActivityMyAreaOpacity = OnlineEventsOpacity = ActivityHomeOpacity = HomeOpacity = 0.5;
        }

        /// <summary>
        /// Each handler starts NavigateToAsync without awaiting it. Errors are handled inside that
        /// method.
        /// </summary>
        private void HomeButtonCommandHandler()
        {
            NavigateToAsync(typeof(WSHomePage)).ConfigureAwait(false);
        }

        private void ProfileButtonCommandHandler()
        {
            NavigateToAsync(typeof(WSProfilePage)).ConfigureAwait(false);
        }

        private void ActivityHomeButtonCommandHandler()
        {
            NavigateToAsync(typeof(WSShareActivityPage)).ConfigureAwait(false);
        }

        private void ActivityOnlineEventsCommandHandler()
        {
            NavigateToAsync(typeof(WSActivityResultsPage)).ConfigureAwait(false);
        }

        private void ActivityMyAreaButtonCommandHandler()
        {
            NavigateToAsync(typeof(WSMyAreaPage)).ConfigureAwait(false);
        }

        private void CarShareHomeButtonCommandHandler()
        {
            NavigateToAsync(typeof(WSShareCarPage)).ConfigureAwait(false);
        }

        private void CarShareExpressButtonCommandHandler()
        {
            NavigateToAsync(typeof(WSExpressTripSearchPage)).ConfigureAwait(false);
        }

        private void CarShareMyAreaButtonCommandHandler()
        {
            NavigateToAsync(typeof(WSNextTripsPage)).ConfigureAwait(false);
        }
    }
}
