/*
 * A view model for a modal that shares an item with a friend by email. Sending marks the form as
 * submitted and sets IsBusy. It then validates the email entry and the comment editor along with
 * their bound text, and passes email, comment and the current culture's two-letter language name
 * to the advertisement service under the constructor's id. The outcome appears as a success or
 * error popup through the inherited Navigation, and the dismiss command closes the modal through
 * the root page.
 */
using Brarovo.Solrivik.Comun.Exceptions;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.WeShare.ContentViews;
using Brarovo.Solrivik.WeShare.Pages;
using Brarovo.Solrivik.WeShare.Service;
using Brarovo.Solrivik.WeShare.Service.Model;
using Brarovo.Solrivik.WeShare.Utils;
using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.ViewModels
{
    public class WSShareFriendPageViewModel : WSBaseViewModel
    {
        #region Properties

        /// <summary>
        /// The view must assign this before the send command runs, because Validate calls its
        /// Validate method.
        /// </summary>
        public WSEditor CommentEditor { get; set; }

        public string Comment
        {
            get { return comment; }
            set { SetProperty(ref comment, value); }
        }

        public bool IsComment
        {
            get { return isComment; }
            set { SetProperty(ref isComment, value); }
        }

        /// <summary>
        /// The view must assign this before sending, for the same reason as CommentEditor.
        /// </summary>
        public WSEntry EmailFriendEntry { get; set; }

        public string Email
        {
            get { return email; }
            set { SetProperty(ref email, value); }
        }

        public bool IsEmail
        {
            get { return isEmail; }
            set { SetProperty(ref isEmail, value); }
        }

        /// <summary>
        /// Set to true on every send attempt and never reset in this class.
        /// </summary>
        public bool IsSummited
        {
            get { return isSummited; }
            set { SetProperty(ref isSummited, value); }
        }

        public ICommand SendCommand { get; }
        public ICommand OnDissmissClickCommand { get; }

        /// <summary>
        /// The id given to the constructor, sent unchanged as the shared item.
        /// </summary>
        private string idAnnoun;
        private string comment;
        private bool isComment;
        private string email;
        private bool isEmail;
        private bool isSummited;
        #endregion

        private IAdvertisementService advertisementService = DependencyService.Get<IAdvertisementService>();

        public WSShareFriendPageViewModel(string id)
        {
            idAnnoun = id;
            //Commands
            SendCommand = new Command(SendCommandHandler);
            OnDissmissClickCommand = new Command(OnDissmissClickCommandHandler);
        }

        /// <summary>
        /// Returns true when the service call completes and false when it throws. The exception is
        /// logged by its message only and not rethrown.
        /// </summary>
        public async Task<bool> SendShared()
        {
            try
            {                
                await advertisementService.SendShared(idAnnoun, new Shared() { Email = Email, Comment = Comment, Language = CultureInfo.CurrentCulture.TwoLetterISOLanguageName });
                return true;
            }
            catch (Exception e)
            {
                log.WriteLine(e.Message);
                return false;
            }
        }

        private bool Validate()
        {
            IsEmail = EmailFriendEntry.Validate() &&
                      !Email.IsNullOrEmpty();

            IsComment = CommentEditor.Validate() &&
                        !Comment.IsNullOrEmpty();
            return IsEmail && IsComment;
        }

        /// <summary>
        /// Starts the send and returns at once. Nothing here disables the command while IsBusy is
        /// true.
        /// </summary>
        private void SendCommandHandler()
        {
            SendCommandHandlerAsync().ConfigureAwait(false);
        }

        private async Task DissmissClickAsync()
        {
            await WSRootPage.CurrentRootPage.HideModalAsync();
        }

        /// <summary>
        /// Any exception from validation or sending is logged. IsBusy is cleared in finally on
        /// every path.
        /// </summary>
        async Task SendCommandHandlerAsync()
        {
            IsSummited = true;
            IsBusy = true;
            try
            {
                if (Validate())
                {
                    // Validation correct, send to webservice
                    ShowResult(await SendShared());
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void OnDissmissClickCommandHandler()
        {
            DissmissClickAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// The popup task is started but not awaited, so IsBusy clears while the popup may still be
        /// open.
        /// </summary>
        void ShowResult(bool result)
        {
            if (result)
            {
                // Mostrando confirmación del envío
                PopupUtils.ShowMessage(Navigation, TextResources.generic_information_title, TextResources.generic_success_message, TypePopupEnum.INFO, false).ConfigureAwait(false);
            }
            else
            {
                // Mostrando error
                PopupUtils.ShowMessage(Navigation, TextResources.popup_title_error, TextResources.generic_error_message, TypePopupEnum.ERROR, false).ConfigureAwait(false);
            }
        }
    }
}
