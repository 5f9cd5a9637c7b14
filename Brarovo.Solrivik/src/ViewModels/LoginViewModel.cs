/*
 * Runs the sign-in in a fixed order: validation, storing the credentials in CredentialsService,
 * authentication chosen by the app status, loading the user through ILoginService, and finally the
 * home. The app status is fetched only when none is held yet. Any failure after the credentials
 * are stored clears them and the token fields through ForgetCredentials. Back navigation replaces
 * the main page with the public home when the page factory builds one; otherwise it pops a page.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Pages;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Factory;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Services;
using Brarovo.Solrivik.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    /// <summary>
    /// Sign-in with user name and password, after accepting the legal conditions. Where the app
    /// status says the backend uses OpenID, the password is exchanged for OpenID tokens; otherwise
    /// the OIM service checks it and the session uses the user name and password. Then the user's
    /// data is loaded and the home shown. An empty field or unaccepted conditions show their
    /// messages under the fields; rejected credentials show the error popup.
    /// </summary>
    public class LoginViewModel : BaseViewModel
    {
        readonly ILoginService loginService = DependencyService.Get<ILoginService>();
        readonly ILoginOimService loginOimService = DependencyService.Get<ILoginOimService>();
        readonly IOpenIdService openIdService = DependencyService.Get<IOpenIdService>();
        readonly IAppStatus appStatus = DependencyService.Get<IAppStatus>();

        string userName;
        string password;
        bool conditionsAccepted;
        bool isSummited;
        bool isFranchisee;

        public LoginViewModel() : base(null)
        {
            LoginCommand = new Command(LoginCommandHandler);
            GoBackCommand = new Command(NavigateToHomePublic);
            OpenLegalConditionsCommand = new Command(OpenLegalConditionsCommandHandler);
            RecoverUserCommand = new Command(RecoverCommandHandler);
            RecoverPasswordCommand = new Command(RecoverCommandHandler);
        }

        public ICommand LoginCommand { get; }

        public ICommand GoBackCommand { get; }

        public ICommand OpenLegalConditionsCommand { get; }

        public ICommand RecoverUserCommand { get; }

        public ICommand RecoverPasswordCommand { get; }

        public string UserName
        {
            get => userName;
            set => SetProperty(ref userName, value);
        }

        public string Password
        {
            get => password;
            set => SetProperty(ref password, value);
        }

        public bool ConditionsAccepted
        {
            get => conditionsAccepted;
            set => SetProperty(ref conditionsAccepted, value);
        }

        /// <summary>
        /// Set by the login button; the page's triggers then mark the empty fields.
        /// </summary>
        public bool IsSummited
        {
            get => isSummited;
            set => SetProperty(ref isSummited, value);
        }

        /// <summary>
        /// The login of the franchisee area (route /loginFranchisee).
        /// </summary>
        public bool IsFranchisee
        {
            get => isFranchisee;
            set => SetProperty(ref isFranchisee, value);
        }

        /// <summary>
        /// Back from the login: the public home when there is one, else the previous page.
        /// </summary>
        public void NavigateToHomePublic()
        {
            // Starts the async navigation and returns at once; errors are logged inside.
            NavigateToHomePublicAsync().ConfigureAwait(false);
        }

        async Task NavigateToHomePublicAsync()
        {
            try
            {
                // The factory may return null for the public home route. In that case a page is
                // popped only when the stack holds more than one page.
                var publicHomePage = await InetPageFactory.CreatePageAsync(new NavigationProperties { Route = RoutesConstants.PUBLIC_HOME_ROUTE });
                if (publicHomePage != null)
                {
                    PageUtils.TrackGAPublicHomePage();
                    // The page view is tracked first; then the public home becomes the new main
                    // page inside a fresh navigation page.
                    await App.CurrentApp.ChangeMainPageOnMainThreadAsync(new CustomNavigationPage(publicHomePage));
                }
                else if (Navigation != null && Navigation.NavigationStack.Count > 1)
                {
                    await PopAsync();
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        void LoginCommandHandler()
        {
            LoginAsync().ConfigureAwait(false);
        }

        async Task LoginAsync()
        {
            IsSummited = true;
            // The user name must contain non-space text, while the password only has to be
            // non-empty. Conditions must be accepted and no sign-in may already be running.
            if (string.IsNullOrWhiteSpace(UserName) || string.IsNullOrEmpty(Password) || !ConditionsAccepted || IsBusy)
            {
                return;
            }

            IsBusy = true;
            try
            {
                // Stored before authenticating, with the user name trimmed; the authentication
                // calls below pass no credentials of their own.
                CredentialsService.SetCredentials(UserName.Trim(), Password);

                // Fetched only when not yet known. If it is still null afterwards, the OpenId
                // check fails and the OIM path is taken.
                if (appStatus.CurrentAppStatus == null)
                {
                    await appStatus.GetAppStatusAsync();
                }

                if (appStatus.CurrentAppStatus?.OpenId == true)
                {
                    // The tokens returned by Authenticate are saved through the same OpenID
                    // service.
                    openIdService.SaveCredentialsOpenId(await openIdService.Authenticate());
                }
                else
                {
                    await loginOimService.Authenticate();
                }

                // Authentication passed but the user data did not load: the credentials are
                // forgotten and the user-data error is shown instead of the invalid-credential
                // one.
                if (!await loginService.InitInetUser())
                {
                    ForgetCredentials();
                    await PopupUtils.ShowMessage(Navigation, TextResources.popup_title_error, TextResources.inet_login_popup_errorUserData, TypePopupEnum.ERROR);
                    return;
                }

                // The tracked user id is updated before the home is shown.
                Tracker.UpdateUserId();
                IsSummited = false;
                Password = string.Empty;

                await App.CurrentApp.GoToHomeAsync();
            }
            catch (Exception e)
            {
                log.WriteLine(e);
                // Any exception from the status call, authentication, user loading or going home
                // is reported as invalid credentials.
                ForgetCredentials();
                await PopupUtils.ShowMessage(Navigation, TextResources.popup_title_error, TextResources.inet_login_popup_invalidCredential_description, TypePopupEnum.ERROR);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Clears the user name, the password and the four token fields, so a failed sign-in leaves
        /// no stored credentials.
        /// </summary>
        static void ForgetCredentials()
        {
            CredentialsService.SetCredentials(null, null);
            CredentialsService.AccessToken = null;
            CredentialsService.IdToken = null;
            CredentialsService.RefreshToken = null;
            CredentialsService.ExpiresInToken = null;
        }

        void OpenLegalConditionsCommandHandler()
        {
            try
            {
                // The URL is taken from the general configuration, resolved by RouterUtils and
                // opened with Device.OpenUri.
                var legalConditionsUrl = ConfigurationFacade.Configuration.General[ConfigurationKeys.GENERAL_LEGAL_CONDITIONS_URL].ToString();
                Device.OpenUri(new Uri(RouterUtils.GetUriFromPath(legalConditionsUrl)));
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// The recovery of the user name or password (route /respass), over the login.
        /// </summary>
        void RecoverCommandHandler()
        {
            // Both recovery commands share this handler and open the same page.
            RecoverAsync().ConfigureAwait(false);
        }

        async Task RecoverAsync()
        {
            try
            {
                // The page is built by the factory for the change-password route; nothing happens
                // when it returns null.
                var page = await InetPageFactory.CreatePageAsync(new NavigationProperties { Route = RoutesConstants.CHANGE_PASSWORD_ROUTE });
                if (page != null)
                {
                    await PushAsync(page);
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }
    }
}
