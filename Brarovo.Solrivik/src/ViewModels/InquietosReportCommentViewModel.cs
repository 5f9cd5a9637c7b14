/*
 * Lets the user write a reason for reporting one comment and send it. The detail view model sets
 * IdComment and reuses the page for later reports. SendCommand starts ReportCommentAsync, which
 * sends the report and pops the page when the service returns a non-null result.
 */
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Utils;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    public class InquietosReportCommentViewModel : BaseViewModel
    {
        #region <Services>

        private IInquietosService inquietosService = DependencyService.Get<IInquietosService>(fetchTarget: DependencyFetchTarget.NewInstance);

        #endregion

        #region <Commands>

        public ICommand SendCommand { get; private set; }

        #endregion

        #region <Properties>

        private string idComment;
        public string IdComment
        {
            get => idComment;
            set => SetProperty(ref idComment, value);
        }

        /// <summary>
        /// Starts empty, so CanSendReportComment blocks sending until text is entered.
        /// </summary>
        private string reportComment = "";
        public string ReportComment
        {
            get => reportComment;
            set => SetProperty(ref reportComment, value);
        }

        #endregion

        public InquietosReportCommentViewModel() : base(navigation: null)
        {
            // Crea los commands
            SendCommand = new Command(SendCommandHandler);
        }

        #region <Public methods>

        /// <summary>
        /// Does nothing when the text is empty. IsBusy covers only the request; on a null result or
        /// a logged exception the page stays open so the user can retry.
        /// </summary>
        public async System.Threading.Tasks.Task ReportCommentAsync()
        {
            if (CanSendReportComment())
            {
                IsBusy = true;
                try
                {
                    var request = new ArticleReportCommentRequest(IdComment, ReportComment);
                    var options = await inquietosService.SendReportAsync(request);
                    if (options != null)
                    {
                        // Navegación
                        await Navigation.PopAsync();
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
        }

        #endregion

        #region <Private Methods>

        private bool CanSendReportComment()
        {
            // Only emptiness is checked, so a reason made only of spaces is still sent.
            return !String.IsNullOrEmpty(ReportComment);
        }

        #endregion

        #region <Command Handlers>

        private void SendCommandHandler()
        {
            ReportCommentAsync().ConfigureAwait(false);
        }

        #endregion
    }
}
