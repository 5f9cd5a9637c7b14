/*
 * Sends a report against a comment through IZDTService and closes the page once the service
 * answers. SendCommand starts ReportCommentAsync without awaiting it, and the call is skipped
 * while the report text is empty. IdComment is not assigned anywhere here, so the caller that
 * opens the page must set it.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Localization;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Model;

namespace Brarovo.Solrivik.ViewModels
{
    public class ZDTReportCommentViewModel : Brarovo.Solrivik.Comun.ViewModels.BaseViewModel
    {
        private readonly IZDTService zdtService = DependencyService.Get<IZDTService>();

        private string idComment;
        public string IdComment
        {
            get { return idComment; }
            set { SetProperty(ref idComment, value); }
        }

        private string reportComment = "";
        public string ReportComment
        {
            get { return reportComment; }
            set { SetProperty(ref reportComment, value); }
        }

        private string logoNavigationBar;
        public string LogoNavigationBar
        {
            get { return logoNavigationBar; }
            set { SetProperty(ref logoNavigationBar, value); }
        }

        public ICommand SendCommand { get; private set; }

        public ZDTReportCommentViewModel() : base(null)
        {
            this.SendCommand = new Command(this.SendCommandHandler);
            // Needs the "imageNavigationBar" key in the ZDT configuration when the view model is
            // built.
            LogoNavigationBar = RouterUtils.GetGraphQLUrlImage(ConfigurationFacade.Configuration.ZDT["imageNavigationBar"].ToString());
        }

        public async Task ReportCommentAsync()
        {
            // ReportComment starts as an empty string, so an untouched form sends nothing; text
            // made only of whitespace still passes this check.
            if (CanSendReportComment())
            {
                // IsBusy is cleared in finally, so it resets whether the call succeeds, returns
                // null or throws.
                IsBusy = true;
                try
                {
                    var zdtReportResponse = await zdtService.SendReportCommentAsync(new ArticleReportCommentRequest(IdComment, ReportComment));

                    // A null reply or an exception leaves the page open with the text in place, so
                    // the user can send again.
                    if (zdtReportResponse != null)
                    {
                        await Navigation.PopAsync();
                    }
                }
                catch (Exception exception)
                {
                    log.WriteLine(exception);
                }
                finally
                {
                    IsBusy = false;
                }

            }

        }

        private bool CanSendReportComment()
        {
            return !string.IsNullOrEmpty(ReportComment);
        }

        private void SendCommandHandler()
        {
            // The command has no CanExecute, so it is always enabled; the empty-text check lives
            // in ReportCommentAsync.
            ReportCommentAsync().ConfigureAwait(false);
        }
    }
}
