/*
 * Shows a post with its comments and posts new comments or replies to them. The view model loads
 * the page on first appearance. While the page is visible it listens for a message carrying a
 * comment id, which focuses the editor and stores that id. The send handler then replies to that
 * id, or posts a new comment when none is stored, and scrolls to the posted row.
 */
using System;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ZDTPostDetailPage : ZDTPostDetailPageXaml
    {
        /// <summary>
        /// Set by a reply tap; the next send answers this comment instead of posting a new one.
        /// </summary>
        private string commentIdToAnswer;

        public ZDTPostDetailPage()
        {
            InitializeComponent();
        }

        protected override async void OnFirstAppearing()
        {
            base.OnFirstAppearing();

            await BindingContext.InitializePageAsync();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            SiteHeadersGlobals.CurrentSiteValue = SiteHeadersGlobals.ZDTValue;
            // The handler is live only while the page is visible, because OnDisappearing removes
            // it. The key is a literal string, so senders must use this exact text.
            MessagingCenter.Instance.SubscribeOnThreadSafe<string>(this, "OPEN_KEYBOARD_TO_ANSWER_COMMENT", commentId =>
                OpenKeyboardToAnswerAsync(commentId).ConfigureAwait(false));
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            MessagingCenter.Instance.UnsubscribeOnThreadSafe<string>(this, "OPEN_KEYBOARD_TO_ANSWER_COMMENT");
        }

        private async void SendCommentOrAnswer(object sender, EventArgs e)
        {
            ICommentRow commentRow;
            if (string.IsNullOrEmpty(commentIdToAnswer))
            {
                commentRow = await BindingContext.SendCommentAsync();
            }
            else
            {
                commentRow = await BindingContext.SendAnswerAsync(commentIdToAnswer);
            }

            // Nothing posted (empty text or a failed send) keeps the text and the reply target.
            if (commentRow != null)
            {
                commentIdToAnswer = null;
                CommentsFlowListView.FlowScrollTo(commentRow, ScrollToPosition.End, true);
            }
        }

        private async Task OpenKeyboardToAnswerAsync(string commentId)
        {
            CommentEditor.Focus();
            commentIdToAnswer = commentId;

            // The parent comment is looked up before the delay. A null view model or comment list
            // just skips the scroll.
            var comment = BindingContext?.Comments?.GetParentComment(commentId);
            // Lets the keyboard open before the list scrolls to the answered comment.
            await Task.Delay(350);
            if (comment != null)
            {
                CommentsFlowListView.FlowScrollTo(comment, ScrollToPosition.MakeVisible, true);
            }
        }
    }
}
