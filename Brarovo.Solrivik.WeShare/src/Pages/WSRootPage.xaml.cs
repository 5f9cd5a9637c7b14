/*
 * Hosts the WeShare shell page and keeps the most recently built instance in a static field, so
 * static helpers can navigate, toggle the menu and set up the navigation bar without holding a
 * page reference. Open maps a page-type value to a page class and passes it to NavigateTo, which
 * hands the work to the binding context's NavigateToAsync. The back button first tries the
 * navigation bar when the inner stack holds a single page, and otherwise goes to the contained
 * content. A constructor must have run before any static member is used, since each of them
 * dereferences rootPage.
 */
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Extensions;
using Brarovo.Solrivik.Comun.Pages;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.WeShare.ContentViews;
using Brarovo.Solrivik.WeShare.Service;
using Brarovo.Solrivik.WeShare.ViewModels;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.WeShare.Pages
{
    public partial class WSRootPage : WSRootPageXaml
    {
        /// <summary>
        /// Each constructor call overwrites this, so it always refers to the latest instance and
        /// stays null until one is built.
        /// </summary>
        static WSRootPage rootPage;
        static Comun.Logger log = Comun.LoggerFactory.GetLogger(typeof(WSRootPage));

        public Brarovo.Solrivik.Comun.Enums.WeSharePageType PageType { get; set; }
        public static WSRootPage CurrentRootPage => rootPage;

        public WSRootPage()
        {
            InitializeComponent();
            rootPage = this;
        }

        /// <summary>
        /// Unlisted types fall back to the home page. Only the two detail cases forward parameters.
        /// The activity-detail case leaves initialize out, but its default is true, so every case
        /// initializes.
        /// </summary>
        public void Open(Brarovo.Solrivik.Comun.Enums.WeSharePageType type, string parameters)
        {
            switch (type)
            {
                case Comun.Enums.WeSharePageType.HOME:
                    NavigateTo(typeof(WSHomePage), initialize: true);
                    break;
                case Comun.Enums.WeSharePageType.SHARE_CAR_HOME:
                    NavigateTo(typeof(WSShareCarPage), initialize: true);
                    break;
                case Comun.Enums.WeSharePageType.SHARE_CAR_DETAIL:
                    NavigateTo(typeof(WSShareCarResultDetailPage), parameters: parameters, initialize: true);
                    break;
                case Comun.Enums.WeSharePageType.SHARE_CAR_EXPRESS:
                    NavigateTo(typeof(WSExpressTripSearchPage), initialize: true);
                    break;
                case Comun.Enums.WeSharePageType.SHARE_CAR_MY_AREA:
                    NavigateTo(typeof(WSNextTripsPage), initialize: true);
                    break;
                case Comun.Enums.WeSharePageType.SHARE_ACTIVITY_HOME:
                    NavigateTo(typeof(WSShareActivityPage), initialize: true);
                    break;
                case Comun.Enums.WeSharePageType.SHARE_ACTIVITY_DETAIL:
                    NavigateTo(typeof(WSActivityResultsDetailPage), parameters: parameters);
                    break;
                case Comun.Enums.WeSharePageType.SHARE_ACTIVITY_ONLINE_EVENTS:
                    NavigateTo(typeof(WSActivityResultsPage), initialize: true);
                    break;
                case Comun.Enums.WeSharePageType.SHARE_ACTIVITY_MY_AREA:
                    NavigateTo(typeof(WSMyAreaPage), initialize: true);
                    break;
                case Comun.Enums.WeSharePageType.PROFILE:
                    NavigateTo(typeof(WSProfilePage), initialize: true);
                    break;
                default:
                    NavigateTo(typeof(WSHomePage), initialize: true);
                    break;
            }
        }

        /// <summary>
        /// Modals are pushed onto this page's own Navigation, not onto the stack inside
        /// PageContainer.
        /// </summary>
        public async Task ShowModalAsync(Page page)
        {
            await Navigation.PushModalAsync(page);
        }

        public async Task HideModalAsync()
        {
            await Navigation.PopModalAsync();
        }

        public static void NavigateTo(Type pageType, string parameters = null, bool initialize = true)
        {
            try
            {
                // The task is not awaited, so NavigateTo returns before navigation finishes. The
                // catch sees only exceptions thrown synchronously, such as a null rootPage.
                rootPage.BindingContext.NavigateToAsync(pageType, parameters, initialize).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// Unlike the one-argument overload, this first gives the navigation object to the binding
        /// context. A null configuration leaves the bar untouched.
        /// </summary>
        public static void ConfigureNavigationBarActions(INavigation navigation, NavigationBarConfiguration navigationBarConfiguration)
        {
            rootPage.BindingContext.UpdateNavigation(navigation);
            navigationBarConfiguration?.Configure(rootPage.NavigationBar);
        }

        public static void ConfigureNavigationBarActions(NavigationBarConfiguration navigationBarConfiguration)
        {
            navigationBarConfiguration?.Configure(rootPage.NavigationBar);
        }

        public static void ShowMenu()
        {
            rootPage.Menu.IsVisible = true;
        }

        public static void HideMenu()
        {
            rootPage.Menu.IsVisible = false;
        }

        /// <summary>
        /// Stores the flag that IsInActivity reads back, then highlights the matching home icon in
        /// the menu.
        /// </summary>
        public static void ChangeToActivityMenu(bool isActivityClicked)
        {
            rootPage.BindingContext.IsActivityClicked = isActivityClicked;
            if (isActivityClicked)
            {
                rootPage.BindingContext.ActivateHomeIconMenuShareActivity();
            }
            else
            {
                rootPage.BindingContext.ActivateHomeIconMenuShareCar();
            }
        }

        public static bool IsInActivity()
        {
            return rootPage.BindingContext.IsActivityClicked;
        }

        /// <summary>
        /// For example, with one page on the inner stack and a bar that reports it can handle
        /// backward navigation, the bar's result is returned. With a deeper stack, no bar, or a bar
        /// that declines, the event goes to PageContainer's content.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (IsOnFirstPage())
            {
                var navigationBar = WeShareNavigationBar.GetNavigationBar(this);
                if (navigationBar != null && navigationBar.BackwardNavigationCanBeHandled())
                {
                    return navigationBar.BackwardNavigation();
                }
            }
            return PageContainer.Content.SendBackButtonPressed();
        }

        /// <summary>
        /// Returns true only when the container holds a CustomNavigationPage whose stack has
        /// exactly one page. Any other content counts as not being on the first page.
        /// </summary>
        public bool IsOnFirstPage()
        {
            if (PageContainer.Content is CustomNavigationPage customNavigation && customNavigation.Navigation.NavigationStack.Count() == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
