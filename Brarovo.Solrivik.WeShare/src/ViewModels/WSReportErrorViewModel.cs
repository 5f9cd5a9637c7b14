/*
 * A view model for a modal that sends a report comment about the item whose id is passed to the
 * constructor. The send command marks the form as submitted and sets IsBusy. It then checks that
 * Comment has visible text, passes that comment and the current culture's two-letter language name
 * to the advertisement service, and shows a success or error popup through the inherited
 * Navigation. The dismiss command closes the modal through the root page instead.
 */
using Brarovo.Solrivik.Comun.Exceptions;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Utils;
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
    public class WSReportErrorViewModel : WSBaseViewModel
    {
        #region Properties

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
        /// Set to true on every send attempt and never set back to false in this class, so it
        /// records that the user has tried to submit at least once.
        /// </summary>
        public bool IsSummited
        {
            get { return isSummited; }
            set { SetProperty(ref isSummited, value); }
        }

        public ICommand SendCommand { get; }
        public ICommand OnDissmissClickCommand { get; }

        public string PlaceholderEditor
        {
            get => placeholderEditor;
            set { SetProperty(ref placeholderEditor, value); }
        }


        /// <summary>
        /// The id given to the constructor, passed unchanged to the service as the item being
        /// reported.
        /// </summary>
        private string idAnnoun;
        private string comment;
        private bool isComment;
        private bool isSummited;
        private string placeholderEditor;
        #endregion

        /// <summary>
        /// Resolved once per instance, when the field initializer runs before the constructor body.
        /// </summary>
        private IAdvertisementService advertisementService = DependencyService.Get<IAdvertisementService>();

        public WSReportErrorViewModel(string id)
        {
            idAnnoun = id;
            //Commands
            SendCommand = new Command(SendCommandHandler);
            OnDissmissClickCommand = new Command(OnDissmissClickCommandHandler);
            //UI
            PlaceholderEditor = TextResources.weshare_advertisement_report_comment.ToTileCase();
        }


        /// <summary>
        /// Returns true when the service call completes and false when it throws. The exception is
        /// logged by its message only and not rethrown, so callers never see service errors from
        /// here.
        /// </summary>
        public async Task<bool> SendReport()
        {
            try
            {
                //Send Report deal
                await advertisementService.SendReport(idAnnoun, new Contact() { Comment = Comment, Language = CultureInfo.CurrentCulture.TwoLetterISOLanguageName });
                return true;
            }
            catch (Exception e)
            {
                log.WriteLine(e.Message);
                return false;
            }
        }

        /// <summary>
        /// A failed validation sends no request and shows no popup; the only visible change is
        /// IsComment turning false.
        /// </summary>
        async Task SendCommandHandlerAsync()
        {

            IsSummited = true;
            // IsBusy is set to true here and set back to false when this method finishes, on success,
            // failure or exception.
            IsBusy = true;

            try
            {
                if (Validate())
                {
                    // Validation correct, send to webservice
                    ShowResult(await SendReport());
                }
            }
            catch (WeShareException ex)
            {
                // Only WeShareException is caught here; service failures inside SendReport are
                // already turned into false.
                log.WriteLine(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// The assignment stores the result in IsComment, which raises its change notification, and
        /// returns the same value. For example, a comment of "  " gives false, "x" gives true, and
        /// null gives false.
        /// </summary>
        private bool Validate()
        {
            return IsComment = !string.IsNullOrWhiteSpace(Comment);
        }

        /// <summary>
        /// The popup task is started but not awaited, so this returns, and IsBusy is cleared, while
        /// the popup may still be open.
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

        /// <summary>
        /// Closes the modal through the static root page rather than through Navigation.
        /// </summary>
        private async Task DissmissClickAsync()
        {
            await WSRootPage.CurrentRootPage.HideModalAsync();
        }

        /// <summary>
        /// The command callback is synchronous, so it starts the send and returns at once. Nothing
        /// in this class disables the command while IsBusy is true.
        /// </summary>
        private void SendCommandHandler()
        {
            SendCommandHandlerAsync().ConfigureAwait(false);
        }

        private void OnDissmissClickCommandHandler()
        {
            DissmissClickAsync().ConfigureAwait(false);
        }
    }
}
