/*
 * Sends a user's report text about a news comment through the fashion service, then leaves the
 * page once the service answers. SendCommand starts ReportCommentAsync without awaiting it. IsBusy
 * keeps a second send from starting while one is running, and empty report text blocks sending
 * altogether.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Request;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    public class FashionReportCommentViewModel : BaseViewModel
    {
        private readonly IFashionService fashionService = DependencyService.Get<IFashionService>();

        private string idNewsComment;
        private string reportComment = "";

        public FashionReportCommentViewModel() : base(null)
        {
            this.SendCommand = new Command(this.SendCommandHandler);
        }

        public ICommand SendCommand { get; private set; }

        public string IdNewsComment
        {
            get => this.idNewsComment;
            set => this.SetProperty(ref this.idNewsComment, value);
        }

        public string ReportComment 
        {
            set => this.SetProperty(ref this.reportComment, value);
            get => this.reportComment;
        }

        public async Task ReportCommentAsync()
        {
            // Skips the send when a request is already running or the report text is null or
            // empty, so repeated taps during a request send nothing extra.
            if (!this.IsBusy && this.CanSendReportComment())
            {
                this.IsBusy = true;
                try
                {
                    var response = await this.fashionService.SendReportAsync(new ArticleReportCommentRequest(this.IdNewsComment, this.ReportComment));
                    // A null response keeps the page open so the user can try again; IsBusy is
                    // cleared either way.
                    if(response != null)
                    {
                        await this.Navigation.PopAsync();
                    }
                    this.IsBusy = false;
                }
                catch (Exception error)
                {
                    // The error is logged and swallowed, and IsBusy is reset so the command can
                    // send again.
                    this.log.WriteLine(error);
                    this.IsBusy = false;
                }
            }
        }

        private bool CanSendReportComment()
        {
            return !string.IsNullOrEmpty(this.ReportComment);
        }

        private void SendCommandHandler()
        {
            // The task is not awaited; failures inside the busy guard are handled by the try/catch
            // in ReportCommentAsync.
            this.ReportCommentAsync().ConfigureAwait(false);
        }
    }
}
