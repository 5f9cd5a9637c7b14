/*
 * Lets the user report a comment. The bound SendCommand starts an async send of IdComment and
 * ReportComment through the globally registered IZHService, and a non-null reply pops the current
 * page. IsBusy blocks overlapping sends.
 */
using System;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Request;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    public class ZHReportCommentViewModel : BaseViewModel
    {
        public ICommand SendCommand { get; private set; }

        private string idComment;
        public string IdComment
        {
            set => SetProperty(ref idComment, value);
            get => idComment;
        }

        private string reportComment = "";
        public string ReportComment
        {
            set => SetProperty(ref reportComment, value);
            get => reportComment;
        }

        private readonly IZHService zhService = DependencyService.Get<IZHService>(DependencyFetchTarget.GlobalInstance);

        public ZHReportCommentViewModel() : base(null)
        {
            SendCommand = new Command(SendCommandHandler);
        }

        public async System.Threading.Tasks.Task ReportCommentAsync()
        {
            // Skips the send while one is running or the text is empty, so a second tap while busy
            // is ignored.
            if (!IsBusy && CanSendReportComment())
            {
                IsBusy = true;

                try
                {
                    var response = await zhService.SendReportCommentAsync(new ArticleReportCommentRequest(IdComment, ReportComment));

                    if(response != null)
                    {
                        // A null response leaves the page open, so the text can be sent again.
                        await Navigation.PopAsync();
                    }
                }
                catch (Exception e)
                {
                    // Failures are only logged, and the page stays open.
                    log.WriteLine(e);
                }
                finally
                {
                    IsBusy = false;
                }
            }
        }

        private bool CanSendReportComment()
        {
            // Whitespace-only text passes, since only null and "" are rejected.
            return !string.IsNullOrEmpty(ReportComment);
        }

        private void SendCommandHandler()
        {
            // The task is not awaited, so the command returns at once and exceptions from the send
            // are caught inside ReportCommentAsync.
            ReportCommentAsync().ConfigureAwait(false);
        }
    }
}
