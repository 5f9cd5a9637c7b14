using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Akavache;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Pages;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.Resources;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Services;
using Brarovo.Solrivik.Services;
using Brarovo.Solrivik.Utils;
using Brarovo.Solrivik.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik
{
    /// <summary>
    /// The INET application. The constructor registers the app's services and loads the
    /// configuration of the stored environment and the culture; OnStart merges the server's
    /// configuration into it, checks the app status and then shows the login or, signed in, the
    /// home, and opens the URL the app was started with.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        readonly Logger log = LoggerFactory.GetLogger(typeof(App));

        ResourceDictionary sansSerifResources;
        ResourceDictionary serifResources;

        public App()
        {
            CurrentApp = this;

            AppServices.Register();
            InitializeEnvironment();
            LocalizeService.InitCultureInfo();

            InitializeComponent();
            UpdateResources(LocalizeService.GetCurrentCultureInfo());

            RequestedThemeChanged += OnRequestedThemeChanged;

            // Shown until the app status check decides the first page.
            MainPage = new BlankPage();
        }

        /// <summary>
        /// The running app.
        /// </summary>
        public static App CurrentApp { get; private set; }

        /// <summary>
        /// Raised when the system theme (light or dark) changes.
        /// </summary>
        public static event EventHandler<OSAppTheme> UpdateOSAppTheme;

        /// <summary>
        /// True between OnSleep and OnResume.
        /// </summary>
        public bool IsAppInBackground { get; private set; }

        #region Lifecycle

        protected override async void OnStart()
        {
            base.OnStart();

            LocalizeService.InitLocation();

            if (PreferencesServiceFacade.GetKey<bool>(PreferencesServiceFacade.Enviroment, PreferencesKeys.ACCEPT_COOKIES_CATEGORY_ANALYTICS))
            {
                InitializeTraker();
                InitializeAnalytics(null);
            }

            await DependencyService.Get<IConfigurationService>().UpdateConfigurationAsync();
            await CheckAppStatusAndStartAsync();
        }

        protected override void OnSleep()
        {
            base.OnSleep();
            IsAppInBackground = true;
            MessagingCenter.Send(this, MessagingCenterConstants.MESSAGING_CENTER_APP_EVENT_SLEEP);
        }

        protected override async void OnResume()
        {
            base.OnResume();
            IsAppInBackground = false;
            MessagingCenter.Send(this, MessagingCenterConstants.MESSAGING_CENTER_APP_EVENT_RESUME);

            try
            {
                // The app status is checked again (its update or maintenance page comes back); a
                // new intent may have brought a URL to open.
                var appStatus = DependencyService.Get<IAppStatus>();
                await appStatus.CheckAppStatusAsync();

                if (!IsStoppedByAppStatus(appStatus) && CredentialsService.IsAuthenticated() && !IsInLoginPage())
                {
                    await OpenExternalUrlAsync();
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        protected override void OnAppLinkRequestReceived(Uri uri)
        {
            base.OnAppLinkRequestReceived(uri);
            DependencyService.Get<IAppLinkService>().OpenPageFromAppLinkAsync(uri).ConfigureAwait(false);
        }

        #endregion

        #region Start

        /// <summary>
        /// Loads the configuration of the environment stored in the preferences (PRO unless PRE
        /// was chosen).
        /// </summary>
        void InitializeEnvironment()
        {
            var environment = EnvironmentEnum.PRO;
            if (PreferencesServiceFacade.Enviroment?.GetKey<string>(PreferencesKeys.ENVIRONMENT) == EnvironmentEnum.PRE.ToString())
            {
                environment = EnvironmentEnum.PRE;
            }

            ConfigurationFacade.Init(environment);
            FriendlyUrlsGoogleAnalyticsFacade.Init(environment);
        }

        async Task CheckAppStatusAndStartAsync()
        {
            var appStatus = DependencyService.Get<IAppStatus>();
            try
            {
                await appStatus.CheckAppStatusAsync();
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }

            // The update and maintenance pages stay until the status lets the app go on
            // (MaintenancePage calls GoToStart).
            if (!IsStoppedByAppStatus(appStatus))
            {
                // Queued after a logout the status check may have asked for.
                Device.BeginInvokeOnMainThread(GoToStart);
            }
        }

        static bool IsStoppedByAppStatus(IAppStatus appStatus)
        {
            var status = appStatus.CurrentAppStatus;
            return status != null && (status.IsOlderVersion() || status.Maintenance);
        }

        /// <summary>
        /// Shows the first page: the login, or the home when a session is stored.
        /// </summary>
        public void GoToStart()
        {
            if (CredentialsService.IsAuthenticated())
            {
                GoToHomeAsync().ConfigureAwait(false);
            }
            else
            {
                ShowLoginPage();
            }
        }

        /// <summary>
        /// Loads the signed-in user and the menu, shows the home (registering the device for push
        /// notifications) and then the URL the app was opened with. A session whose user cannot be
        /// loaded goes back to the login.
        /// </summary>
        public async Task GoToHomeAsync()
        {
            try
            {
                if (!await DependencyService.Get<ILoginService>().InitInetUser())
                {
                    Logout();
                    return;
                }

                await LoadMenuAsync();
                var legalAdviceContent = await DependencyService.Get<IInetGecoLegalService>().UserLegalAdvicesAsync();

                Facades.Get<IPageService>().OpenInetHome(false);
                PlatformService.RegisterForRemoteNotifications();

                await ShowFirstRunPagesAsync(legalAdviceContent);
                await OpenExternalUrlAsync();
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// Over the home, once signed in: the legal terms the user has not accepted yet, then, once
        /// they are closed, the onboarding until it has been viewed, and the cookie preferences the
        /// consent service asks for when none are stored.
        /// </summary>
        async Task ShowFirstRunPagesAsync(Service.Model.GecoUserLegalAdviceContent legalAdviceContent)
        {
            var pendingAdvices = legalAdviceContent?.LegalAdvices?.Where(advice => !advice.Accepted).ToList();
            if (pendingAdvices != null && pendingAdvices.Any())
            {
                var legalPage = new LegalPage { BindingContext = new LegalViewModel(false, new Service.Model.GecoUserLegalAdviceContent { LegalAdvices = pendingAdvices }) };
                var legalPageClosed = new TaskCompletionSource<bool>();
                void OnModalPopped(object sender, ModalPoppedEventArgs e)
                {
                    if (e.Modal == legalPage)
                    {
                        ModalPopped -= OnModalPopped;
                        legalPageClosed.TrySetResult(true);
                    }
                }
                ModalPopped += OnModalPopped;
                await RootPage.Instance().ShowModalAsync(legalPage);
                await legalPageClosed.Task;
            }

            if (!PreferencesServiceFacade.GetKey<bool>(PreferencesServiceFacade.Enviroment, PreferencesKeys.ONBOARDING_VIEWED))
            {
                await RootPage.Instance().ShowModalAsync(new Pages.OnBoardingPage { BindingContext = new OnBoardingViewModel() });
            }

            MessagingCenter.Unsubscribe<SolviTroInfo>(this, SolviTroConstants.EVENT_OPEN_SOLVITRO_CONSENT);
            MessagingCenter.Subscribe<SolviTroInfo>(this, SolviTroConstants.EVENT_OPEN_SOLVITRO_CONSENT, OpenCookiesPreferences);
            DependencyService.Get<ISolviTroService>()?.InitOTSDKData();
        }

        void OpenCookiesPreferences(SolviTroInfo solviTroInfo)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                RootPage.Instance().CurrentNavigation.PushAsync(new CookiesPrefCenterPage
                {
                    BindingContext = new CookiesPrefCenterPageViewModel(solviTroInfo)
                }).ConfigureAwait(false);
            });
        }

        static async Task LoadMenuAsync()
        {
            InetGlobals.Menu = (await DependencyService.Get<IMenuService>().GetMenu(false))?.Where(item => !item.Hidden).ToList();
        }

        /// <summary>
        /// Opens Globals.ExternalUrl (inetapp://open?url=...), once.
        /// </summary>
        async Task OpenExternalUrlAsync()
        {
            var externalUrl = Globals.ExternalUrl;
            Globals.ExternalUrl = null;
            if (string.IsNullOrEmpty(externalUrl))
            {
                return;
            }

            var scheme = new Scheme(externalUrl);
            if (!scheme.IsValid)
            {
                return;
            }

            await NavigationServiceFacade.NavigateAsync(new NavigationProperties
            {
                Route = scheme.Url,
                Title = scheme.WebTitle,
                OrientationIsUnlocked = scheme.AllowRotation,
                PinIsRequired = scheme.PinIsRequired,
                IsInternalWebview = !scheme.IsAppRoute && !scheme.IsExternal,
                IsExternalWebview = scheme.IsExternal
            });
        }

        void ShowLoginPage()
        {
            var loginPage = new LoginPage
            {
                BindingContext = new LoginViewModel()
            };

            this.ChangeMainPageOnMainThread(new CustomNavigationPage(loginPage));
        }

        /// <summary>
        /// Back to the root page. With modal, the pages shown modally over the current root are
        /// closed; otherwise a new root page is built on the home, so every page is rebuilt (for
        /// example with the resources of a new language).
        /// </summary>
        public async Task GoToRootAsync(bool modal)
        {
            if (modal && MainPage is RootPage rootPage)
            {
                while (rootPage.Navigation.ModalStack.Count > 0)
                {
                    await rootPage.Navigation.PopModalAsync(false);
                }
                return;
            }

            await LoadMenuAsync();
            Facades.Get<IPageService>().OpenInetHome(false);
        }

        #endregion

        #region Session

        /// <summary>
        /// True while the login page is shown.
        /// </summary>
        public bool IsInLoginPage()
        {
            return MainPage is LoginPage || (MainPage is NavigationPage navigationPage && navigationPage.CurrentPage is LoginPage);
        }

        /// <summary>
        /// Ends the session after the backend rejected the credentials; with showMessage the login
        /// tells the user why.
        /// </summary>
        public void CloseSession(bool showMessage)
        {
            Logout();

            if (showMessage)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await PopupUtils.ShowMessage(MainPage?.Navigation, TextResources.popup_title_error, TextResources.inet_login_popup_invalidCredential_description, TypePopupEnum.ERROR);
                });
            }
        }

        /// <summary>
        /// Signs out: unregisters the device for push notifications, forgets the credentials, the
        /// tokens and the user's data, and shows the login.
        /// </summary>
        public void Logout()
        {
            PlatformService.UnRegisterForRemoteNotifications();
            CredentialsService.SetCredentials(null, null);
            CredentialsService.AccessToken = null;
            CredentialsService.IdToken = null;
            CredentialsService.RefreshToken = null;
            CredentialsService.ExpiresInToken = null;

            PreferencesServiceFacade.Clear();
            Globals.IsFranchisee = false;
            InetGlobals.Menu = null;
            Facades.Rebind();

            Tracker.UpdateUserId();

            ShowLoginPage();
        }

        /// <summary>
        /// Empties the local object cache (data cached in the language of the session).
        /// </summary>
        public async Task ClearBlobCache()
        {
            try
            {
                var keys = await BlobCache.LocalMachine.GetAllKeys();
                foreach (var key in keys.ToList())
                {
                    await BlobCache.LocalMachine.Invalidate(key);
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        #endregion

        #region Resources and tracking

        /// <summary>
        /// Merges the font dictionaries that fit the culture's language: Noto or system serif for
        /// the languages Cardo lacks, Noto Sans for those Helvetica Neue lacks.
        /// </summary>
        public void UpdateResources(CultureInfo cultureInfo)
        {
            var language = cultureInfo?.TwoLetterISOLanguageName;
            var name = cultureInfo?.Name;

            ResourceDictionary serif;
            if (Constants.NOTOSERIF_FONT_LANGUAGES.Contains(language))
            {
                serif = new NotoSerifResources();
            }
            else if (Constants.SYSTEMSERIF_FONT_LANGUAGES.Contains(language))
            {
                serif = new SystemSerifResources();
            }
            else
            {
                serif = new CardoResources();
            }

            ResourceDictionary sansSerif;
            if (Constants.HELVETICA_FONT_LANGUAGES.Contains(name) || Constants.HELVETICA_FONT_LANGUAGES.Contains(language))
            {
                sansSerif = new HelveticaNeueResources();
            }
            else
            {
                sansSerif = new NotoSansResources();
            }

            if (serifResources != null)
            {
                Resources.MergedDictionaries.Remove(serifResources);
            }
            if (sansSerifResources != null)
            {
                Resources.MergedDictionaries.Remove(sansSerifResources);
            }

            serifResources = serif;
            sansSerifResources = sansSerif;
            Resources.MergedDictionaries.Add(serifResources);
            Resources.MergedDictionaries.Add(sansSerifResources);
        }

        public void InitializeTraker()
        {
            Tracker.Initialize();
        }

        public void InitializeAnalytics(IEnumerable<Dimension> dimensions)
        {
            GoogleAnalyticsService.Initialize(ConfigurationFacade.Configuration.GoogleAnalytics["trackId"].ToString(), Device.RuntimePlatform, dimensions);
        }

        void OnRequestedThemeChanged(object sender, AppThemeChangedEventArgs e)
        {
            UpdateOSAppTheme?.Invoke(this, e.RequestedTheme);
        }

        #endregion
    }
}
