/*
 * Switches the app's main page between the INET root page and the root pages of the InStories,
 * Tablon, WeShare and BoostTheChange modules. Each module root page is kept in a field, created on
 * its first open and reused afterwards. Before it becomes the main page, each open points it at
 * the requested page type. When the global franchisee flag is set, the INET entry points show the
 * supplied page directly instead of wrapping it in RootPage. The class also ends the session on
 * invalid credentials, forwards slide-up menu and navigation calls to the shared RootPage
 * instance, relays theme-change subscriptions, and reports whether the main page is outside INET.
 */
using System;
using System.Threading.Tasks;
using Brarovo.Solrivik.BoostTheChange.Pages;
using Brarovo.Solrivik.BoostTheChange.ViewModels;
using Brarovo.Solrivik.Comun.Enums;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.InStories.Pages;
using Brarovo.Solrivik.InStories.Services;
using Brarovo.Solrivik.InStories.ViewModels;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Tablon.Pages;
using Brarovo.Solrivik.ViewModels;
using Brarovo.Solrivik.WeShare.Pages;
using Brarovo.Solrivik.WeShare.ViewModels;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Services
{
    public class PageService : IPageService
    {
        /// <summary>
        /// These fields are null until their module is first opened and are never reset in this
        /// class, so later opens reuse the same instance and keep the view model set at creation.
        /// </summary>
        private ISRootPage isRootPage;
        private TBRootPage tablonShellPage;
        private WSRootPage wSRootPage;
        private BCRootPage bcRootPage;

        public void OpenInet(bool reuseInstance = true, Page page = null)
        {
            // With the franchisee flag set, the supplied page itself becomes the main page and no
            // RootPage is involved.
            if (Comun.Utils.Globals.Globals.IsFranchisee)
            {
                App.CurrentApp.ChangeMainPageOnMainThread(page);
            }
            else
            {
                // reuseInstance chooses between the shared RootPage instance and a brand-new one;
                // either way the optional page is passed in.
                var rootPage = reuseInstance ? RootPage.Instance(page) : RootPage.NewInstance(page);

                App.CurrentApp.ChangeMainPageOnMainThread(rootPage);
            }
        }

        public async Task OpenInetAsync(bool reuseInstance = true, Page page = null)
        {
            if (Comun.Utils.Globals.Globals.IsFranchisee)
            {
                await App.CurrentApp.ChangeMainPageOnMainThreadAsync(page);
            }
            else
            {
                // This is the same choice as in OpenInet, but the shared instance is obtained
                // through the awaited InstanceAsync.
                var rootPage = reuseInstance ? await RootPage.InstanceAsync(page) : RootPage.NewInstance(page);

                await App.CurrentApp.ChangeMainPageOnMainThreadAsync(rootPage);
            }
        }

        public async Task OpenInStoriesAsync(InStoriesPageType pageType, string title = null, string url = null, bool isUserActivate = false, string param = null)
        {
            // If the InStories user service does not initialize (returns false), nothing is opened
            // and no date is stored.
            if (await Facades.Get<IInStoriesUserService>().InitializeAsync())
            {
                if (this.isRootPage == null)
                {
                    this.isRootPage = new ISRootPage();
                    // isUserActivate is only applied when the page is first created; later calls
                    // keep the existing view model and ignore the flag.
                    this.isRootPage.BindingContext = new ISRootPageViewModel
                    {
                        IsUserActivated = isUserActivate,
                    };
                }

                // The menu item's url and title are replaced on every call, unlike the view model.
                this.isRootPage.SetMenuItem(new InetMenuItem
                {
                    Url = url,
                    Name = title,
                });

                this.isRootPage.PageType = pageType;
                await this.isRootPage.OpenAsync(pageType, param);

                await App.CurrentApp.ChangeMainPageOnMainThreadAsync(this.isRootPage);

                // Today's date is stored as the last InStories opening, and only after the page
                // has been shown.
                PreferencesServiceFacade.SetKey(PreferencesServiceFacade.Enviroment, PreferencesKeys.INSTORIES_LAST_OPENING_DATE, DateTime.Today);
            }
        }

        public async Task OpenTablonAsync()
        {
            await Task.Delay(100); // El delay es para animar la transicion entre OnResume y el nuevo mainpage
            if (this.tablonShellPage == null)
            {
                // The Tablon root page opens with no requested page type or parameters.
                this.tablonShellPage = new TBRootPage(null);
            }

            await App.CurrentApp.ChangeMainPageOnMainThreadAsync(this.tablonShellPage);
        }

        public void OpenInetHome(bool reuseInstance = true, Page page = null)
        {
            var rootPage = reuseInstance ? RootPage.InstanceHome(page) : RootPage.NewInstance(page);

            App.CurrentApp.ChangeMainPageOnMainThread(rootPage);
        }

        public async Task OpenWeShareAsync(WeSharePageType pageType, string parameters = null, string title = null, string url = null)
        {
            await Task.Delay(100); // El delay es para animar la transicion entre OnResume y el nuevo mainpage
            if (this.wSRootPage == null)
            {
                this.wSRootPage = new WSRootPage();
                // As with InStories, the title only reaches the view model on the first creation.
                this.wSRootPage.BindingContext = new WSRootPageViewModel
                {
                    Title = title,
                };
            }

            this.wSRootPage.PageType = pageType;
            // The requested page is opened synchronously here, unlike the awaited OpenAsync of the
            // other modules.
            this.wSRootPage.Open(pageType, parameters);

            await App.CurrentApp.ChangeMainPageOnMainThreadAsync(this.wSRootPage);

            // Today's date is stored as the last WeShare opening, after the page swap.
            PreferencesServiceFacade.SetKey(PreferencesServiceFacade.Enviroment, PreferencesKeys.WESHARE_LAST_OPENING_DATE, DateTime.Today);
        }

        public async Task CloseSessionInvalidCredentialsAsync()
        {
            NativeLogService.WriteLog("App", ".......... Authenticate: CloseSessionInvalidCredentialsAsync");
            // The check and the close run on the main thread. The login-page check keeps a
            // repeated invalid-credentials signal from closing the session again once the login
            // page is shown.
            await Device.InvokeOnMainThreadAsync(() =>
            {
                NativeLogService.WriteLog("App", ".......... Authenticate: App.CurrentApp= " + App.CurrentApp.GetType().ToString());

                if (!App.CurrentApp.IsInLoginPage())
                {
                    NativeLogService.WriteLog("App", ".......... Authenticate: CloseSession");
                    App.CurrentApp.CloseSession(true);
                }
            });
        }

        public async Task OpenBoostTheChangeAsync(BoostTheChangePageType pageType = BoostTheChangePageType.HOME, string param = null)
        {
            await Task.Delay(100); // El delay es para animar la transicion entre OnResume y el nuevo mainpage
            // Created once and reused on later calls; each call opens the requested page in it.
            if (this.bcRootPage == null)
            {
                this.bcRootPage = new BCRootPage
                {
                    BindingContext = new BCRootViewModel()
                };
            }

            // The requested page is opened inside the root page before it is made the main page,
            // so the new page shows its target content.
            await this.bcRootPage.OpenAsync(pageType, param);

            await App.CurrentApp.ChangeMainPageOnMainThreadAsync(this.bcRootPage);
        }

        /// <summary>
        /// Hides the INET slide-up menu.
        /// </summary>
        public void HideMenu()
        {
            RootPage.Instance().HideSlideUpMenu();
        }

        /// <summary>
        /// Shows the INET slide-up menu again.
        /// </summary>
        public void ShowMenu()
        {
            RootPage.Instance().ShowSlideUpMenu();
        }

        /// <summary>
        /// Visibility is read from the shared RootPage instance, not from the current main page.
        /// </summary>
        public bool SlideUpMenuIsVisible()
        {
            return RootPage.Instance().IsSlideUpMenuVisible;
        }

        /// <summary>
        /// The navigation of the INET root page's stack.
        /// </summary>
        public INavigation GetNavigationRootPage()
        {
            return RootPage.Instance().CurrentNavigation.Navigation;
        }

        public void SubscribeToUpdateOSAppTheme(EventHandler<OSAppTheme> handler)
        {
            // This is a static event on App, so a handler stays attached until it is removed with
            // the same delegate instance.
            App.UpdateOSAppTheme += handler;
        }

        public void UnsubscribeToUpdateOSAppTheme(EventHandler<OSAppTheme> handler)
        {
            App.UpdateOSAppTheme -= handler;
        }

        public bool IsNotInet()
        {
            var mainPage = App.CurrentApp.MainPage;
            // This returns true for any module root page or a BlankPage; every other main page,
            // including RootPage, counts as INET.
            return mainPage is TBRootPage || mainPage is ISRootPage || mainPage is WSRootPage || mainPage is BCRootPage || mainPage is BlankPage;
        }
    }
}
