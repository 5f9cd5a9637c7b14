/*
 * Code-behind for a page that shows an article as the list header followed by its comments, with a
 * comment entry grid at the bottom. On first appearance it initializes the binding context, then
 * marks the header as loaded and may show the grid. While the page is visible, a message focuses
 * the editor and sets which comment is being answered. Scrolling the first list item in or out
 * shows or hides the grid unless the keyboard is open. Keyboard changes adjust the iOS bottom
 * margin and clear the answer target, so the next send posts a top-level comment.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using static Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;
using Brarovo.Solrivik.Model;

using System.Linq;
using System;
using Brarovo.Solrivik.Comun.Model;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Globals;

namespace Brarovo.Solrivik.Pages
{
    public partial class SAArticleDetailPage : SAArticleDetailPageXaml
    {
        /// <summary>
        /// When null or empty, sending posts a new comment; otherwise it answers this comment id.
        /// </summary>
        string commentIdToAnswer = null;
        /// <summary>
        /// Stays false until FinishLoad runs, so first-item events cannot toggle the grid before
        /// the header is measured.
        /// </summary>
        bool loadHeaderFinished = false;
        bool keyboardIsOpened;


        public SAArticleDetailPage()
        {
            InitializeComponent();
        }

        protected override async void OnFirstAppearing()
        {
            base.OnFirstAppearing();

            // The continuation may not run on the UI thread, so the header check is sent back to
            // the main thread after a 100 ms wait.
            await BindingContext.InitializePageAsync().ContinueWith((t) =>
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Task.Delay(100);
                    FinishLoad();
                }));
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            Comun.Utils.SiteHeadersGlobals.CurrentSiteValue = Comun.Utils.SiteHeadersGlobals.SAValue;

            MessagingCenter.Instance.Send(Application.Current, "MESSAGING_CENTER_RESIZABLE_PAGE", true);

            // Subscribed here and unsubscribed in OnDisappearing, so each appearance adds one
            // subscription; the returned task is not awaited.
            MessagingCenter.Instance.SubscribeOnThreadSafe<string>(this, "OPEN_KEYBOARD_TO_ANSWER_COMMENT", (commentId) =>
                OpenKeyboardAndScrollToAnswerAsync(commentId).ConfigureAwait(false)
            );

            RootPage.Instance().HideSlideUpMenu(false);

            // These handlers are removed in OnDisappearing; keep both sides matched, or repeated
            // appearances would attach them more than once.
            ArticleFlowListView.OnFirstItemAppearing += OnFirstItemAppearing;
            ArticleFlowListView.OnFirstItemDisappearing += OnFirstItemDisappearing;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            MessagingCenter.Instance.Send(Application.Current, "MESSAGING_CENTER_RESIZABLE_PAGE", false);

            MessagingCenter.Instance.UnsubscribeOnThreadSafe<string>(this, "OPEN_KEYBOARD_TO_ANSWER_COMMENT");

            RootPage.Instance().ShowSlideUpMenu();

            ArticleFlowListView.OnFirstItemAppearing -= OnFirstItemAppearing;
            ArticleFlowListView.OnFirstItemDisappearing -= OnFirstItemDisappearing;
        }

        async void SendCommentOrAnswer(object sender, EventArgs e)
        {
            ICommentRow lastComment = null;

            if (string.IsNullOrEmpty(commentIdToAnswer))
            {
                lastComment = await BindingContext?.SendCommentAsync();
            }
            else
            {
                lastComment = await BindingContext.SendAnswerAsync(commentIdToAnswer);
            }

            // A null result means nothing was added, so the list does not scroll.
            if (lastComment != null)
            {
                ArticleFlowListView.FlowScrollTo(lastComment, ScrollToPosition.End, true);
            }
        }

        void GoToComments(object sender, EventArgs e)
        {
            if (ArticleFlowListView.FlowItemsSource != null)
            {
                // Every item in the source is treated as SACommentItem; if the source is empty,
                // FirstOrDefault passes null as the scroll target.
                ArticleFlowListView.FlowScrollTo(ArticleFlowListView.FlowItemsSource.Cast<SACommentItem>().FirstOrDefault(), ScrollToPosition.MakeVisible, false);
            }
            ShowTextCommentGrid();
        }

        async Task OpenKeyboardAndScrollToAnswerAsync(string commentId)
        {
            if (!ExpandableEditor.IsFocused)
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    await Task.Delay(50);
                }
                ExpandableEditor.Focus();
            }

            // Setting this routes the next send through SendAnswerAsync, while the list scrolls to
            // the parent comment.
            commentIdToAnswer = commentId;
            var comment = BindingContext?.Comments?.GetParentComment(commentId);

            // Waits 350 ms after focusing before scrolling the parent comment into view.
            await Task.Delay(350);
            ArticleFlowListView.FlowScrollTo(comment, ScrollToPosition.MakeVisible, true);
        }

        protected override void OnKeyboardStatusChanged(KeyboardStatus keyboardStatus)
        {
            base.OnKeyboardStatusChanged(keyboardStatus);

            FixBottomSafeAreaMargin(keyboardStatus);

            // Only Opened or Opening count as open; Closing and Closed both leave this false.
            keyboardIsOpened = false;

            if (keyboardStatus == KeyboardStatus.Opened || keyboardStatus == KeyboardStatus.Opening)
            {
                keyboardIsOpened = true;
            }

            // On Android the answer target is also cleared on Closed; on other platforms it is
            // cleared only on Closing.
            if (keyboardStatus == KeyboardStatus.Closing ||
                (Device.RuntimePlatform == Device.Android && keyboardStatus == KeyboardStatus.Closed))
            {
                commentIdToAnswer = null;
            }
        }

        private void FixBottomSafeAreaMargin(KeyboardStatus keyboardStatus)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                // Opening and Closing leave the margin as it is; only the final states change it.
                if (keyboardStatus == KeyboardStatus.Closed)
                {
                    TextCommentGrid.Margin = new Thickness(0, 0, 0, -1);
                }
                else if (keyboardStatus == KeyboardStatus.Opened)
                {
                    // For a bottom inset of 34 the margin becomes 33, lifting the grid above the
                    // safe area.
                    TextCommentGrid.Margin = new Thickness(0, 0, 0, this.On<iOS>().SafeAreaInsets().Bottom - 1);
                }
            }
        }

        void OnFirstItemAppearing(object sender, EventArgs e)
        {
            if (!keyboardIsOpened && loadHeaderFinished)
            {
                ShowTextCommentGrid();
            }
        }

        void OnFirstItemDisappearing(object sender, EventArgs e)
        {
            if (!keyboardIsOpened && loadHeaderFinished)
            {
                HideTextCommentGrid();
            }
        }

        void ShowTextCommentGrid()
        {
            bool shouldShowTextCommentGrid = false;
            // The grid is hidden, even when asked to show, if there is no article or it does not
            // allow comments.
            if (BindingContext?.SAArticleItem != null 
                && BindingContext.SAArticleItem.AllowsComments)
            {
                shouldShowTextCommentGrid = true;
            }
            TextCommentGrid.IsVisible = shouldShowTextCommentGrid;
        }

        void HideTextCommentGrid()
        {
            TextCommentGrid.IsVisible = false;
        }

        void FinishLoad()
        {
            loadHeaderFinished = true;
            // For example, a header 500 high gives 550; with a screen of 800 and a status bar of
            // 20 the limit is 780, so the grid is shown.
            if ((ArticleFlowListView.Header as View).Height + 50 < Globals.ScreenHeight - Globals.StatusBarHeight)
            {
                ShowTextCommentGrid();
            }
        }
    }
}
