/*
 * Backs a screen where the user writes a comment about a feed item and sends it as a report. The
 * send command posts a ReportFeedRequest with the item's IdFeed and the comment through
 * IFeedService. On a reply it pushes a confirmation page; on no reply it shows a popup. The
 * backward command pops the current page. Both command handlers start their async work without
 * awaiting it.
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
    public class ISFeedReportViewModel : ISBaseViewModel
    {
        #region Private members

        IFeedService feedService = DependencyService.Get<IFeedService>();
        /// <summary>
        /// Created on the first successful send and then kept, so later successful sends push the
        /// same page with its first ISFeedReportedViewModel.
        /// </summary>
        ISFeedReportedPage isFeedReportedPage;
        #endregion

        #region Commands

        public ICommand BackwardCommand { get; private set; }
        public ICommand SendCommand { get; private set; }
        #endregion

        #region Properties

        public FeedItem FeedItem { get; set; }

        string reportComment;
        public string ReportComment { get { return reportComment; } set { SetProperty(ref reportComment, value); } }
        #endregion

        #region Constructor

        private ISFeedReportViewModel()
        {
            BackwardCommand = new Command(BackwardCommandHandler);
            SendCommand = new Command(SendCommandHandler);
        }

        public ISFeedReportViewModel(FeedItem feedItem) : this()
        {
            FeedItem = feedItem;
        }
        #endregion

        #region Methods

        private async Task SendAsync()
        {
            // A null or empty comment makes the send command do nothing: no request is made and
            // IsBusy is not touched.
            if (CanSendReportComment())
            {
                IsBusy = true;

                try
                {
                    var result = await feedService.SendReportAsync(new ReportFeedRequest(FeedItem.IdFeed, ReportComment));

                    // Any non-null reply counts as success, and a null reply shows the no-report
                    // popup instead. Exceptions are only logged, and the finally block clears
                    // IsBusy on every path.
                    if (result != null)
                    {
                        if (isFeedReportedPage == null)
                        {
                            isFeedReportedPage = new ISFeedReportedPage { BindingContext = new ISFeedReportedViewModel() };
                        }
                        await Navigation.PushAsync(isFeedReportedPage);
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
                    IsBusy = false;
                }
            }
        }

        private async Task BackwardAsync()
        {
            try
            {
                // Passing false pops the page without animation.
                await Navigation.PopAsync(false);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private bool CanSendReportComment()
        {
            return !string.IsNullOrEmpty(ReportComment);
        }
        #endregion

        #region Handlers

        private void BackwardCommandHandler()
        {
            // The task is started and not awaited; SendAsync and BackwardAsync catch and log their
            // own exceptions.
            BackwardAsync().ConfigureAwait(false);
        }

        private void SendCommandHandler()
        {
            SendAsync().ConfigureAwait(false);
        }
        #endregion
    }
}
