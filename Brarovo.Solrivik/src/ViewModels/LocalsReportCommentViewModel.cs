/*
 * Lets the user write a report about a comment identified by IdComment and sends it through the
 * article service when SendCommand runs. Sending is skipped while the text is empty, IsBusy is
 * raised for the duration of the call, and the page is popped only when the service returns a
 * non-null result.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.ViewModels;
using Xamarin.Forms;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.ViewModels
{
    public class LocalsReportCommentViewModel : BaseViewModel
    {
        /// <summary>
        /// Shared global instance; the constructor's SiteId assignment affects other users of it.
        /// </summary>
        private readonly IArticleGecoService articleGecoService = DependencyService.Get<IArticleGecoService>();

        private string idComment;
        private string reportComment = "";

        public ICommand SendCommand { private set; get; }

        public string IdComment
        {
            get { return idComment; }
            set { SetProperty(ref idComment, value); }
        }

        public string ReportComment
        {
            get { return reportComment; }
            set { SetProperty(ref reportComment, value); }
        }

        public LocalsReportCommentViewModel() : base()
        {
            articleGecoService.SiteId = SiteHeadersGlobals.LocalsValue;
            SendCommand = new Command(SendCommandHandler);
        }

        public async Task ReportCommentAsync()
        {
            if (CanSendReportComment())
            {
                IsBusy = true;
                try
                {
                    var result = await articleGecoService.SendReportAsync(new Service.Request.ArticleReportCommentRequest(IdComment, ReportComment));
                    // A null result leaves the user on the page with the text intact so they can
                    // retry.
                    if(result != null)
                        await Navigation.PopAsync();

                }
                catch (Exception e)
                {
                    log.WriteLine(e);
                }
                finally
                {
                    // Cleared in finally so a failed or thrown request still releases the busy
                    // state.
                    IsBusy = false;
                }

            }
        }

        private bool CanSendReportComment()
        {
            // Only null or empty text is rejected; whitespace-only text is sent.
            return !String.IsNullOrEmpty(ReportComment);
        }

        private void SendCommandHandler()
        {
            // Started without awaiting; ReportCommentAsync handles its own exceptions.
            ReportCommentAsync().ConfigureAwait(false);
        }
    }
}
