/*
 * Signs a candidate in through the candidates service. On success it keeps the returned candidate
 * data and builds the menu from the menu that comes with it. The other commands push the sign-up
 * and password recovery pages, or navigate to a tapped menu entry's URL with its text as the
 * title. LoginAsync treats only an HTTP code of "200" with data as success. A response carrying an
 * exception shows its code with a translated message, and any other outcome shows the generic
 * sign-in error.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Services;
using Brarovo.Solrivik.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    /// <summary>
    /// The candidates' area of the public area (route /public/loginCandidates): a candidate signs
    /// in to the candidates portal with e-mail and password and gets the portal's menu; from here
    /// a candidate also signs up or recovers the password. Empty fields are marked; a rejected
    /// sign-in shows the portal's error.
    /// </summary>
    public class LoginCandidatesViewModel : BaseViewModel
    {
        readonly ICandidatesService candidatesService = DependencyService.Get<ICandidatesService>();

        string userName;
        string password;
        bool isSummited;
        CandidateUserData candidate;
        /// <summary>
        /// Starts as an empty collection so the view has a list to bind to before sign-in.
        /// </summary>
        ObservableCollection<CandidateMenu> candidateMenu = new ObservableCollection<CandidateMenu>();

        public LoginCandidatesViewModel() : base(null)
        {
            Title = TextResources.inet_candidates_area;
            LoginCommand = new Command(() => LoginAsync().ConfigureAwait(false));
            // Sign-up and recovery each push a new page with a fresh view model on every tap.
            RegisterCommand = new Command(() => PushAsync(new RegisterCandidatePage { BindingContext = new RegisterCandidateViewModel() }).ConfigureAwait(false));
            RecoverPasswordCommand = new Command(() => PushAsync(new RecoverPasswordCandidatePage { BindingContext = new RecoverPasswordCandidateViewModel() }).ConfigureAwait(false));
            MenuItemTappedCommand = new Command<CandidateMenu>(menu => NavigationServiceFacade.NavigateAsync(menu.Url, title: menu.Text).ConfigureAwait(false));
        }

        public ICommand LoginCommand { get; }

        public ICommand RegisterCommand { get; }

        public ICommand RecoverPasswordCommand { get; }

        public ICommand MenuItemTappedCommand { get; }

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

        public bool IsSummited
        {
            get => isSummited;
            set => SetProperty(ref isSummited, value);
        }

        /// <summary>
        /// The signed-in candidate; null until the sign-in succeeds.
        /// </summary>
        public CandidateUserData Candidate
        {
            get => candidate;
            set => SetProperty(ref candidate, value);
        }

        /// <summary>
        /// The portal's menu for the signed-in candidate.
        /// </summary>
        public ObservableCollection<CandidateMenu> CandidateMenu
        {
            get => candidateMenu;
            set => SetProperty(ref candidateMenu, value);
        }

        async Task LoginAsync()
        {
            // Set before validation, so a tap with empty fields still marks them.
            IsSummited = true;
            // IsBusy blocks a second sign-in while one is running. The user name is trimmed for
            // the request, but the password is sent as typed.
            if (string.IsNullOrWhiteSpace(UserName) || string.IsNullOrEmpty(Password) || IsBusy)
            {
                return;
            }

            IsBusy = true;
            try
            {
                var response = await candidatesService.LoginCandidate(UserName.Trim(), Password);
                // This branch is checked first, so a response with an exception shows its error
                // even if it also carries data.
                if (response?.Exception != null)
                {
                    await PopupUtils.ShowMessage(Navigation, string.Format(TextResources.popup_title_error_code, response.HttpCode), CandidatesUtils.ExceptionCodeTranslation(response.Exception), TypePopupEnum.ERROR);
                }
                else if (response?.HttpCode == "200" && response.Data != null)
                {
                    // On success the password is cleared and the empty-field marks are turned off;
                    // the user name stays as entered.
                    Password = string.Empty;
                    IsSummited = false;
                    Candidate = response.Data;
                    // A null menu gives an empty collection instead of null.
                    CandidateMenu = new ObservableCollection<CandidateMenu>(response.Data.Menu ?? Enumerable.Empty<CandidateMenu>());
                }
                else
                {
                    // Reached for a null response, a code other than "200", or a "200" without
                    // data.
                    await PopupUtils.ShowMessage(Navigation, TextResources.popup_title_error, TextResources.inet_candidates_login_error, TypePopupEnum.ERROR);
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
                await PopupUtils.ShowMessage(Navigation, TextResources.popup_title_error, TextResources.inet_candidates_login_error, TypePopupEnum.ERROR);
            }
            finally
            {
                // Released in finally, so a failure does not leave the button blocked.
                IsBusy = false;
            }
        }
    }
}
