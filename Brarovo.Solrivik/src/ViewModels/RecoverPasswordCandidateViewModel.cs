/*
 * Sends a candidate's e-mail to the candidates service to start a password recovery and reports
 * the outcome in a popup. SendAsync marks the form as submitted, then stops quietly on an empty
 * address, one that fails a simple pattern, or while a request runs; otherwise it calls
 * RecoverCandidate once and picks one of three popups from the answer.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    /// <summary>
    /// A candidate's password recovery: the candidate's e-mail; send asks the candidates portal to
    /// mail the recovery. An empty or wrong e-mail is marked under the field.
    /// </summary>
    public class RecoverPasswordCandidateViewModel : BaseViewModel
    {
        readonly ICandidatesService candidatesService = DependencyService.Get<ICandidatesService>();

        string userName;
        bool isSummited;

        public RecoverPasswordCandidateViewModel() : base(null)
        {
            SendCommand = new Command(() => SendAsync().ConfigureAwait(false));
        }

        public ICommand SendCommand { get; }

        /// <summary>
        /// The candidate's e-mail.
        /// </summary>
        public string UserName
        {
            get => userName;
            set => SetProperty(ref userName, value);
        }

        public bool IsSummited
        {
            get => isSummited;
            set => SetProperty(ref isSummited, value);
        }

        async Task SendAsync()
        {
            IsSummited = true;
            if (string.IsNullOrWhiteSpace(UserName) || !Regex.IsMatch(UserName.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$") || IsBusy)
            {
                return;
            }

            IsBusy = true;
            try
            {
                var response = await candidatesService.RecoverCandidate(UserName.Trim());
                // A reported exception takes priority over the HTTP code: the code goes into the
                // popup title and the exception is translated by CandidatesUtils for the text.
                if (response?.Exception != null)
                {
                    await PopupUtils.ShowMessage(Navigation, string.Format(TextResources.popup_title_error_code, response.HttpCode), CandidatesUtils.ExceptionCodeTranslation(response.Exception), TypePopupEnum.ERROR);
                }
                else if (response?.HttpCode == "200")
                {
                    await PopupUtils.ShowMessage(Navigation, TextResources.inet_candidates_area, TextResources.inet_candidates_recover_message, TypePopupEnum.INFO);
                }
                else
                {
                    await PopupUtils.ShowMessage(Navigation, TextResources.popup_title_error, TextResources.inet_candidates_recover_error, TypePopupEnum.ERROR);
                }
            }
            catch (Exception e)
            {
                // A thrown error gets the same generic message as an unknown answer.
                log.WriteLine(e);
                await PopupUtils.ShowMessage(Navigation, TextResources.popup_title_error, TextResources.inet_candidates_recover_error, TypePopupEnum.ERROR);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
