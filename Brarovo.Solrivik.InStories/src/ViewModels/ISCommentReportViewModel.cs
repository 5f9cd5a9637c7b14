/*
 * Sends the user's text as a report on a comment row, choosing the answer report call or the
 * comment report call by the row's kind. A non-null result opens the reported confirmation page
 * and a null result shows the error popup. An exception is only logged.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.InStories.Model;
using Brarovo.Solrivik.InStories.Pages;
using Brarovo.Solrivik.InStories.Service;
using Brarovo.Solrivik.InStories.Service.Request;
using Brarovo.Solrivik.InStories.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.ViewModels
{
    /// <summary>
    /// Reports a comment, or an answer when the reported row is an answer.
    /// </summary>
    public class ISCommentReportViewModel : ISBaseViewModel
    {
        private readonly IFeedService feedService = DependencyService.Get<IFeedService>();
        private readonly FeedCommentRowItem commentRow;
        private string reportComment;

        public string ReportComment
        {
            get => reportComment;
            set => SetProperty(ref reportComment, value);
        }

        public ICommand SendCommand { get; }

        public ISCommentReportViewModel(FeedCommentRowItem commentRow)
        {
            this.commentRow = commentRow;
            // The command starts SendAsync without awaiting it, and SendAsync catches its own
            // errors.
            SendCommand = new Command(() => SendAsync().ConfigureAwait(false));
        }

        private async Task SendAsync()
        {
            // Empty text sends nothing. IsBusy keeps a second tap from sending a duplicate report
            // while one is in flight.
            if (string.IsNullOrEmpty(ReportComment) || IsBusy)
            {
                return;
            }

            IsBusy = true;
            try
            {
                object result;
                if (commentRow.IsAnswer)
                {
                    // Both calls take the same row id and text; the row's IsAnswer decides which
                    // endpoint receives them.
                    result = await feedService.SendReportAnswerAsync(new ReportAnswerRequest(commentRow.RowId, ReportComment));
                }
                else
                {
                    result = await feedService.SendReportCommentAsync(new ReportCommentRequest(commentRow.RowId, ReportComment));
                }

                if (result != null)
                {
                    await Navigation.PushAsync(new ISFeedReportedPage { BindingContext = new ISFeedReportedViewModel() });
                }
                else
                {
                    ISPopupUtils.NoReportPopup(Navigation);
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
            finally
            {
                // IsBusy is reset in finally so that a failed send leaves sending possible again.
                IsBusy = false;
            }
        }
    }
}
