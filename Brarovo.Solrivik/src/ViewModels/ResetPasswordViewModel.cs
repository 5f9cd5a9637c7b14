/*
 * Keeps the entered PIN and the two new-password fields as bindable properties, and their setters
 * re-announce the rule flags computed from them so the view can mark each rule as it is met.
 * Sending checks those same flags and then calls the user service with the login, PIN and new
 * password. On success it returns to the root of the navigation stack. Every failure path shows
 * the same error popup. A separate command looks up the support contact for the user's country and
 * opens an email to it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    /// <summary>
    /// Second step of the password recovery: the PIN the user received (first field) and the new
    /// password twice, under the password rules (the user's minimum length, a lowercase letter, an
    /// uppercase letter, a number). Send changes the password with OIM and goes back to the login.
    /// </summary>
    public class ResetPasswordViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved once per instance from the Xamarin.Forms DependencyService; both the password
        /// change and the support-contact lookup go through it.
        /// </summary>
        readonly IUserService userService = DependencyService.Get<IUserService>();

        string oldPassword;
        string newPassword;
        string repeatPassword;

        public ResetPasswordViewModel(UserData userData) : base(null)
        {
            UserData = userData;
            SendCommand = new Command(SendCommandHandler);
            EmailContactCommand = new Command(EmailContactCommandHandler);
        }

        public ICommand SendCommand { get; }

        public ICommand EmailContactCommand { get; }

        /// <summary>
        /// The OIM data of the user whose password is reset (login, contact, minimum length).
        /// </summary>
        public UserData UserData { get; }

        /// <summary>
        /// The PIN sent to the user.
        /// </summary>
        public string OldPassword
        {
            get => oldPassword;
            set
            {
                SetProperty(ref oldPassword, value);
                // OldPasswordRule is computed from this field, so its change must be announced
                // here or the bound view keeps showing the old value.
                OnPropertyChanged(nameof(OldPasswordRule));
            }
        }

        public string NewPassword
        {
            get => newPassword;
            set
            {
                SetProperty(ref newPassword, value);
                // Every rule flag except OldPasswordRule depends on NewPassword, including the
                // match flag, so all of them are re-announced together.
                UpdatePasswordRules();
            }
        }

        public string RepeatPassword
        {
            get => repeatPassword;
            set
            {
                SetProperty(ref repeatPassword, value);
                OnPropertyChanged(nameof(EqualPasswordsRule));
            }
        }

        public bool OldPasswordRule => !string.IsNullOrEmpty(OldPassword);

        /// <summary>
        /// Two nulls compare equal, so this is true while both fields are untouched; the send check
        /// still fails then because FulfillsPasswordRules is false for a null password.
        /// </summary>
        public bool EqualPasswordsRule => NewPassword == RepeatPassword;

        public bool FulfillsPasswordRules => MinimumCharactersNumberRule && OneLowercaseRule && OneUppercaseRule && OneNumberRule;

        /// <summary>
        /// A null NewPassword gives a null length, and the lifted comparison is then false. Without
        /// UserData the minimum is 0, so any non-null text passes; with a minimum of 8, "Abc1"
        /// (length 4) fails.
        /// </summary>
        public bool MinimumCharactersNumberRule => NewPassword?.Length >= (UserData?.MinimumLengthPassword ?? 0);

        /// <summary>
        /// The ?. skips Any() on a null password, and comparing the resulting bool? to true turns
        /// that null into false.
        /// </summary>
        public bool OneLowercaseRule => NewPassword?.Any(char.IsLower) == true;

        public bool OneUppercaseRule => NewPassword?.Any(char.IsUpper) == true;

        public bool OneNumberRule => NewPassword?.Any(char.IsDigit) == true;

        void UpdatePasswordRules()
        {
            OnPropertyChanged(nameof(MinimumCharactersNumberRule));
            OnPropertyChanged(nameof(OneLowercaseRule));
            OnPropertyChanged(nameof(OneUppercaseRule));
            OnPropertyChanged(nameof(OneNumberRule));
            OnPropertyChanged(nameof(FulfillsPasswordRules));
            OnPropertyChanged(nameof(EqualPasswordsRule));
        }

        void SendCommandHandler()
        {
            // The returned task is not awaited, so the command returns at once; SendAsync logs
            // exceptions from the service call itself.
            SendAsync().ConfigureAwait(false);
        }

        async Task SendAsync()
        {
            // IsBusy keeps a second tap from sending again while a change request is in flight.
            if (IsBusy)
            {
                return;
            }

            // Validation errors and server refusals show the same message, so the popup does not
            // say which rule failed.
            if (!OldPasswordRule || !FulfillsPasswordRules || !EqualPasswordsRule)
            {
                await PopupUtils.ShowMessage(Navigation, TextResources.popup_title_error, TextResources.inet_recPass_errorData, TypePopupEnum.ERROR);
                return;
            }

            IsBusy = true;
            try
            {
                var response = await userService.ChangePasswordAsync(UserData.Login, OldPassword, NewPassword);
                // A null response, and a Changed value that is false or null, are all treated as a
                // failed change.
                if (response?.Changed != true)
                {
                    await PopupUtils.ShowMessage(Navigation, TextResources.popup_title_error, TextResources.inet_recPass_errorData, TypePopupEnum.ERROR);
                    return;
                }

                await PopupUtils.ShowMessage(Navigation, TextResources.inet_recPass_success, TextResources.inet_recPass_successReminder, TypePopupEnum.INFO);
                await Navigation.PopToRootAsync();
            }
            catch (Exception e)
            {
                log.WriteLine(e);
                await PopupUtils.ShowMessage(Navigation, TextResources.popup_title_error, TextResources.inet_recPass_errorData, TypePopupEnum.ERROR);
            }
            finally
            {
                // Reset in finally so that an exception, a refusal and a success all re-enable
                // sending.
                IsBusy = false;
            }
        }

        void EmailContactCommandHandler()
        {
            EmailContactAsync().ConfigureAwait(false);
        }

        async Task EmailContactAsync()
        {
            try
            {
                // UserData's country is used when present; LocalizeService.GetCountry() is used
                // only when UserData or its Country is null.
                var supportContact = await userService.GetSupportContactAsync(new Country { CountryId = UserData?.Country ?? LocalizeService.GetCountry() });
                // No email is opened when the contact is missing or empty; any exception is logged
                // and otherwise ignored.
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
    }
}
