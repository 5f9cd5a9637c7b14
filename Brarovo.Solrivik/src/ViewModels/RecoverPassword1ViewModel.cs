using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    /// <summary>
    /// First step of the password recovery (route /respass): the user name. Send checks the user
    /// with OIM and has the PIN sent to the user's e-mail (or, without one, the mobile); then the
    /// reset page asks for that PIN and the new password. A user OIM does not know, or one without
    /// contact data, gets its message. The footer links mail the support and show the recovered
    /// user name.
    /// </summary>
    public class RecoverPassword1ViewModel : BaseViewModel
    {
        public const string DELIVERY_TYPE_EMAIL = "EMAIL";
        public const string DELIVERY_TYPE_SMS = "SMS";

        readonly IUserService userService = DependencyService.Get<IUserService>();

        string userName;
        bool isSummited;

        public RecoverPassword1ViewModel() : base(null)
        {
            SendCommand = new Command(SendCommandHandler);
            EmailContactTappedCommand = new Command(EmailContactTappedCommandHandler);
            RecoverUserCommand = new Command(RecoverUserCommandHandler);
        }

        public ICommand SendCommand { get; }

        public ICommand EmailContactTappedCommand { get; }

        public ICommand RecoverUserCommand { get; }

        public string UserName
        {
            get => userName;
            set => SetProperty(ref userName, value);
        }

        /// <summary>
        /// Set by the send button; the page's trigger then marks an empty user name.
        /// </summary>
        public bool IsSummited
        {
            get => isSummited;
            set => SetProperty(ref isSummited, value);
        }

        void SendCommandHandler()
        {
            SendAsync().ConfigureAwait(false);
        }

        async Task SendAsync()
        {
            IsSummited = true;
            if (string.IsNullOrWhiteSpace(UserName) || IsBusy)
            {
                return;
            }

            IsBusy = true;
            try
            {
                var userData = await GetUserDataAsync();
                if (userData == null)
                {
                    return;
                }

                var byMail = !string.IsNullOrEmpty(userData.Mail);
                if (!byMail && string.IsNullOrEmpty(userData.Mobile))
                {
                    await PopupUtils.ShowMessage(Navigation, TextResources.popup_title_error, TextResources.inet_recPass_infoNoContactData, TypePopupEnum.ERROR);
                    return;
                }

                var response = await userService.SendPinToUserAsync(userData.Login ?? UserName.Trim(), byMail ? DELIVERY_TYPE_EMAIL : DELIVERY_TYPE_SMS);
                if (response?.Sent != true)
                {
                    await PopupUtils.ShowMessage(Navigation, TextResources.popup_title_error, TextResources.inet_recPass_errorData, TypePopupEnum.ERROR);
                    return;
                }

                await PopupUtils.ShowMessage(Navigation, TextResources.inet_recPass_title, byMail ? TextResources.inet_recPass_infoSent_email : TextResources.inet_recPass_infoSent_sms, TypePopupEnum.INFO);
                await PushAsync(new ResetPasswordPage { BindingContext = new ResetPasswordViewModel(userData) });
            }
            catch (Exception e)
            {
                log.WriteLine(e);
                await PopupUtils.ShowMessage(Navigation, TextResources.popup_title_error, TextResources.inet_recPass_errorData, TypePopupEnum.ERROR);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// The OIM data of the typed user; null (after its message) when OIM does not know it.
        /// </summary>
        async Task<UserData> GetUserDataAsync()
        {
            UserData userData = null;
            try
            {
                userData = await userService.GetUserDataAsync(UserName.Trim());
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }

            if (userData == null || userData.UserValid == false)
            {
                await PopupUtils.ShowMessage(Navigation, TextResources.popup_title_error, TextResources.inet_recPass_infoWrongData, TypePopupEnum.ERROR);
                return null;
            }

            return userData;
        }

        void EmailContactTappedCommandHandler()
        {
            EmailContactAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Mails the support of the user's country (of the typed user, else of the device's
        /// location).
        /// </summary>
        async Task EmailContactAsync()
        {
            try
            {
                string countryId = null;
                if (!string.IsNullOrWhiteSpace(UserName))
                {
                    countryId = (await userService.GetUserDataAsync(UserName.Trim()))?.Country;
                }

                var supportContact = await userService.GetSupportContactAsync(new Country { CountryId = countryId ?? LocalizeService.GetCountry() });
                if (!string.IsNullOrEmpty(supportContact?.Contact))
                {
                    PlatformService.SendEmail(supportContact.Contact);
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        void RecoverUserCommandHandler()
        {
            RecoverUserAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// The recovered user name of the typed user (its OIM login).
        /// </summary>
        async Task RecoverUserAsync()
        {
            IsSummited = true;
            if (string.IsNullOrWhiteSpace(UserName) || IsBusy)
            {
                return;
            }

            IsBusy = true;
            try
            {
                var userData = await GetUserDataAsync();
                if (userData != null)
                {
                    await PushAsync(new RecoveredUserPage { BindingContext = new RecoveredUserViewModel(userData.Login) });
                }
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
