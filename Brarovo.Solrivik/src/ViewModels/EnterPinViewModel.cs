using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Services;
using Brarovo.Solrivik.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    /// <summary>
    /// Entering the PIN before a PIN-protected item: four digits are checked against the PIN kept
    /// with the credentials. The right PIN opens the item; a wrong one costs a try, and when no
    /// tries are left the session is closed.
    /// </summary>
    public class EnterPinViewModel : BaseViewModel
    {
        const int PIN_LENGTH = 4;

        string hiddenText = string.Empty;
        int tries = Constants.REMAINS_PIN;

        public EnterPinViewModel(NavigationProperties navigationProperties = null, bool isModal = false) : base(null)
        {
            NavigationProperties = navigationProperties;
            IsModal = isModal;
            OnSelectNumberCommand = new Command<View>(OnSelectNumberCommandHandler);
            CloseSessionCommand = new Command(CloseSessionCommandHandler);
        }

        /// <summary>
        /// The PIN-protected item that opens with the right PIN.
        /// </summary>
        public NavigationProperties NavigationProperties { get; }

        /// <summary>
        /// Shown modally: it closes instead of going back and offers no logout.
        /// </summary>
        public bool IsModal { get; }

        public ICommand OnSelectNumberCommand { get; }

        public ICommand CloseSessionCommand { get; }

        /// <summary>
        /// The digits typed so far.
        /// </summary>
        public string HiddenText
        {
            get => hiddenText;
            set => SetProperty(ref hiddenText, value ?? string.Empty);
        }

        /// <summary>
        /// Tries left before the session is closed.
        /// </summary>
        public int Tries
        {
            get => tries;
            set => SetProperty(ref tries, value);
        }

        /// <summary>
        /// Starts with no digits typed.
        /// </summary>
        public void Initialize()
        {
            HiddenText = string.Empty;
        }

        void OnSelectNumberCommandHandler(View key)
        {
            if (IsBusy)
            {
                return;
            }

            if (key is Label digit)
            {
                if (HiddenText.Length < PIN_LENGTH)
                {
                    HiddenText += digit.Text;
                }

                if (HiddenText.Length == PIN_LENGTH)
                {
                    CheckPinAsync().ConfigureAwait(false);
                }
            }
            else if (HiddenText.Length > 0)
            {
                HiddenText = HiddenText.Substring(0, HiddenText.Length - 1);
            }
        }

        async Task CheckPinAsync()
        {
            IsBusy = true;
            try
            {
                var pin = HiddenText;
                HiddenText = string.Empty;

                if (pin == CredentialsService.Pin)
                {
                    Tries = Constants.REMAINS_PIN;
                    await CloseAsync();

                    if (NavigationProperties != null)
                    {
                        NavigationProperties.PinHasBeenCompleted = true;
                        await NavigationServiceFacade.NavigateAsync(NavigationProperties);
                    }
                    return;
                }

                Tries--;
                if (Tries > 0)
                {
                    await PopupUtils.ShowMessage(Navigation, TextResources.inet_enterPin_popup_wrongPin_title, TextResources.inet_enterPin_popup_wrongPin_description, TypePopupEnum.ERROR);
                    return;
                }

                CredentialsService.Pin = null;
                await PopupUtils.ShowMessage(Navigation, TextResources.inet_enterPin_popup_invalidCredentials_title, TextResources.inet_enterPin_popup_invalidCredentials_description, TypePopupEnum.ERROR);
                App.CurrentApp.Logout();
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        Task CloseAsync()
        {
            return IsModal ? PopModalAsync() : PopAsync();
        }

        void CloseSessionCommandHandler()
        {
            App.CurrentApp.Logout();
        }
    }
}
