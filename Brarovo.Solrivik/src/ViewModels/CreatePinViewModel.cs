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
    /// Creating the PIN: the keypad fills the PIN (four digits) and its repetition (four more) in
    /// HiddenText. When both match the PIN is kept with the credentials and the PIN-protected item
    /// that asked for it opens; otherwise the error popup shows and the user starts again.
    /// </summary>
    public class CreatePinViewModel : BaseViewModel
    {
        const int PIN_LENGTH = 4;

        string hiddenText = string.Empty;
        string instructions = TextResources.inet_createPin_instructions;

        public CreatePinViewModel(NavigationProperties navigationProperties = null) : base(null)
        {
            NavigationProperties = navigationProperties;
            OnSelectNumberCommand = new Command<View>(OnSelectNumberCommandHandler);
        }

        /// <summary>
        /// The PIN-protected item that opens once the PIN is created; null when nothing waits.
        /// </summary>
        public NavigationProperties NavigationProperties { get; }

        /// <summary>
        /// Tapped key of the keypad: a digit label adds its digit, the delete image removes the
        /// last one.
        /// </summary>
        public ICommand OnSelectNumberCommand { get; }

        /// <summary>
        /// The digits typed so far: the PIN, then its repetition.
        /// </summary>
        public string HiddenText
        {
            get => hiddenText;
            set => SetProperty(ref hiddenText, value ?? string.Empty);
        }

        public string Instructions
        {
            get => instructions;
            set => SetProperty(ref instructions, value);
        }

        void OnSelectNumberCommandHandler(View key)
        {
            if (IsBusy)
            {
                return;
            }

            if (key is Label digit)
            {
                if (HiddenText.Length < PIN_LENGTH * 2)
                {
                    HiddenText += digit.Text;
                }

                if (HiddenText.Length == PIN_LENGTH * 2)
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
                var pin = HiddenText.Substring(0, PIN_LENGTH);
                if (pin != HiddenText.Substring(PIN_LENGTH))
                {
                    HiddenText = string.Empty;
                    await PopupUtils.ShowMessage(Navigation, TextResources.inet_createPin_popup_wrongPinTitle, TextResources.inet_createPin_popup_wrongPinDescription, TypePopupEnum.ERROR);
                    return;
                }

                CredentialsService.Pin = pin;
                await PopAsync();

                if (NavigationProperties != null)
                {
                    NavigationProperties.PinHasBeenCompleted = true;
                    await NavigationServiceFacade.NavigateAsync(NavigationProperties);
                }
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
    }
}
