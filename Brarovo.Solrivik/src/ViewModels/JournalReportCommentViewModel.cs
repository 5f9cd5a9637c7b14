/*
 * Lets a user report a comment: the send command checks that report text was entered, sends the
 * comment id and text through the article service, and leaves the page when the service returns a
 * non-null result.
 */
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.ViewModels
{
    public class JournalReportCommentViewModel : BaseViewModel
    {
        readonly IArticleGecoService articleGecoService = DependencyService.Get<IArticleGecoService>();

        string idComment;
        public string IdComment
        {
            get { return idComment; }
            set { SetProperty(ref idComment, value); }
        }

        string reportComment = "";
        public string ReportComment
        {
            get { return reportComment; }
            set { SetProperty(ref reportComment, value); }
        }

        public ICommand SendCommand { get; private set; }

        public JournalReportCommentViewModel() : base(null)
        {
            // The site id is set once here, so every later report request from this view model
            // goes out with the journal site value.
            articleGecoService.SiteId = SiteHeadersGlobals.JournalValue;
            SendCommand = new Command(SendCommandHandler);
        }

        public async Task ReportCommentAsync()
        {
            if (!CanSendReportComment())
            {
                return;
            }

            // IsBusy is cleared in the finally block, so it resets even when sending throws.
            IsBusy = true;

            try
            {
                var isOk = await articleGecoService.SendReportAsync(new ArticleReportCommentRequest(IdComment, ReportComment));

                // Any non-null response counts as success; a null one keeps the user on this page.
                if (isOk != null)
                    await Navigation.PopAsync();
            }
            catch (System.Exception e)
            {
                // Failures are logged and swallowed, leaving the page open.
                log.WriteLine(e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        bool CanSendReportComment()
        {
            // Null or empty text blocks sending, but whitespace-only text passes.
            return !string.IsNullOrEmpty(ReportComment);
        }

        void SendCommandHandler()
        {
            // The send is started without being awaited, so the command returns at once and its
            // errors are handled inside ReportCommentAsync.
            ReportCommentAsync().ConfigureAwait(false);
        }

    }
}
