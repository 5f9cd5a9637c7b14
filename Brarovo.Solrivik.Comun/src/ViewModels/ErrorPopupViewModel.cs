/*
 * View model for the error popup. The title and description start as the backend-connection texts,
 * and UpdateError replaces the description, plus the title when an error code is given.
 * CloseCommand calls Close, which starts CloseAsync without waiting. The isClosing flag makes taps
 * during a close that is still running do nothing. A failed close is logged through
 * Logger.WriteLine(Exception), which also tracks the error.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.ViewModels
{
    public class ErrorPopupViewModel : BaseViewModel
    {
        public ICommand CloseCommand { get; private set; }

        private readonly IErrorPopupService errorPopupService = DependencyService.Get<IErrorPopupService>();

        private string errorTitle = TextResources.popup_title_error_backend_connection;
        public string ErrorTitle
        {
            get { return errorTitle; }
            set { SetProperty(ref errorTitle, value); }
        }

        private string errorDescription = TextResources.popup_description_error_backend_connection;
        public string ErrorDescription
        {
            get { return errorDescription; }
            set { SetProperty(ref errorDescription, value); }
        }

        /// <summary>
        /// Set only while CloseErrorPopupAsync runs, so a second close request in that time is
        /// ignored.
        /// </summary>
        bool isClosing = false;
        public ErrorPopupViewModel() : base()
        {
            CloseCommand = new Command(Close);
            ErrorTitle = TextResources.popup_title_error_backend_connection;
            ErrorDescription = TextResources.popup_description_error_backend_connection;
        }

        public void Close()
        {
            CloseAsync().ConfigureAwait(false);
        }

        public void UpdateError(string error)
        {
            // A null message falls back to the default backend-connection description, so the
            // popup never shows empty text for null.
            ErrorDescription = error ?? TextResources.popup_description_error_backend_connection;
        }

        public void UpdateError(int codeError, string error)
        {
            ErrorDescription = error ?? TextResources.popup_description_error_backend_connection;
            // The code fills the first placeholder of the localized title format, for example 500
            // in place of {0}.
            ErrorTitle = String.Format(TextResources.popup_title_error_code, codeError);
        }

        async Task CloseAsync()
        {
            try
            {
                if (!isClosing)
                {
                    isClosing = true;
                    await errorPopupService.CloseErrorPopupAsync();
                    isClosing = false;
                }
            }
            catch (Exception e)
            {
                // The flag is cleared on failure as well, so a later close can try again.
                isClosing = false;
                log.WriteLine(e);
            }
        }
    }
}
