/*
 * Runs an article detail page made of a comment list with a header and a bottom grid for typing
 * comments. On first appearance it waits for the binding context to initialize the page, then
 * marks the header as loaded on the main thread and may show the comment grid. While the page is
 * visible it listens for a message that focuses the editor and sets which comment an answer goes
 * to. It also hooks the list's first-item events to show or hide the grid, and OnDisappearing
 * undoes both. Keyboard status changes track whether the keyboard is open, clear the answer target
 * and adjust the grid's bottom margin on iOS.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.Model;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    public partial class ZHArticleDetailPage : ZHArticleDetailPageXaml
    {
        /// <summary>
        /// Null or empty means the next send posts a new comment; otherwise it is the id passed to
        /// SendAnswerAsync.
        /// </summary>
        string commentIdToAnswer = null;
        /// <summary>
        /// Stays false until FinishLoad runs, so first-item events that fire before the initial
        /// load leave the grid's visibility alone.
        /// </summary>
        bool loadHeaderFinished = false;
        bool keyboardIsOpened = false;

        public ZHArticleDetailPage()
        {
            InitializeComponent();
        }

        protected override async void OnFirstAppearing()
        {
            base.OnFirstAppearing();
            // ContinueWith runs whether initialization succeeded or faulted, and the work is sent
            // back to the main thread because FinishLoad touches views.
            await BindingContext.InitializePageAsync().ContinueWith((t) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Task.Delay(100);
                    FinishLoad();
                });
            });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            SiteHeadersGlobals.CurrentSiteValue = SiteHeadersGlobals.ZHValue;
            MessagingCenter.Instance.Send(Xamarin.Forms.Application.Current, "MESSAGING_CENTER_RESIZABLE_PAGE", true);
            // Subscribed here and removed in OnDisappearing, so the message only acts while this
            // page is shown.
            MessagingCenter.Instance.SubscribeOnThreadSafe<string>(this, "OPEN_KEYBOARD_TO_ANSWER_COMMENT_ZH", (commentId) =>
            {
                _ = OpenKeyboardAndScrollToAnswerAsync(commentId);

            });
            RootPage.Instance().HideSlideUpMenu();
            // Attached on every appearance and detached in OnDisappearing, so each visible period
            // keeps one handler per event.
            ArticleFlowListView.OnFirstItemAppearing += OnFirstItemAppearing;
            ArticleFlowListView.OnFirstItemDisappearing += OnFirstItemDisappearing;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Instance.Send(Xamarin.Forms.Application.Current, "MESSAGING_CENTER_RESIZABLE_PAGE", false);
            MessagingCenter.Instance.UnsubscribeOnThreadSafe<string>(this, "OPEN_KEYBOARD_TO_ANSWER_COMMENT_ZH");
            RootPage.Instance().ShowSlideUpMenu();
            ArticleFlowListView.OnFirstItemAppearing -= OnFirstItemAppearing;
            ArticleFlowListView.OnFirstItemDisappearing -= OnFirstItemDisappearing;
        }

        async void SendCommentOrAnswer(object sender, EventArgs e)
        {
            ICommentRow comment = null;
            
            if (string.IsNullOrEmpty(commentIdToAnswer))
            {
                // With no answer target the send posts a top-level comment; either call may return
                // null.
                comment = await BindingContext?.SendCommentAsync();
            }
            else
            {
                comment = await BindingContext.SendAnswerAsync(commentIdToAnswer);
            }

            // A returned row is scrolled to the end of the view; a null result leaves the list
            // where it is.
            if (comment != null)
                ArticleFlowListView.FlowScrollTo(comment, ScrollToPosition.End, true);
        }

        void GoToComments(object sender, EventArgs e)
        {
            if (ArticleFlowListView.FlowItemsSource != null)
                ArticleFlowListView.FlowScrollTo(ArticleFlowListView.FlowItemsSource?.Cast<ZHCommentItem>()?.FirstOrDefault(), ScrollToPosition.MakeVisible, false);

            ShowTextCommentGrid();
        }

        async Task OpenKeyboardAndScrollToAnswerAsync(string commentId)
        {
            if (!ExpandableEditor.IsFocused)
            {
                // The editor is focused only when it is not focused already, and Android waits 50
                // ms before Focus.
                if (Device.RuntimePlatform == Device.Android)
                    await Task.Delay(50);

                ExpandableEditor.Focus();
            }

            commentIdToAnswer = commentId;
            // The list scrolls to the parent comment found from the given id, after a 350 ms wait.
            var comment = BindingContext?.Comments?.GetParentComment(commentId);
            await Task.Delay(350);
            ArticleFlowListView.FlowScrollTo(comment, ScrollToPosition.MakeVisible, true);
        }

        protected override void OnKeyboardStatusChanged(KeyboardStatus keyboardStatus)
        {
            base.OnKeyboardStatusChanged(keyboardStatus);
            FixBottomSafeAreaMargin(keyboardStatus);

            // This is reset on every status change, so only Opening and Opened leave the
            // keyboard counted as open.
            keyboardIsOpened = false;

            if (keyboardStatus == KeyboardStatus.Opening || keyboardStatus == KeyboardStatus.Opened)
                keyboardIsOpened = true;

            // Once the keyboard is hidden, the answer target is cleared, so the next send posts a
            // new comment. On Android Closed also clears it.
            if (keyboardStatus == KeyboardStatus.Closing || (Device.RuntimePlatform == Device.Android && keyboardStatus == KeyboardStatus.Closed))
                commentIdToAnswer = null;
        }

        /// <summary>
        /// Acts only on iOS. On Opening the bottom margin becomes the safe-area bottom inset minus
        /// 1, so an inset of 34 gives 33. Other statuses leave the margin unchanged.
        /// </summary>
        void FixBottomSafeAreaMargin(KeyboardStatus keyboardStatus)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                if (keyboardStatus == KeyboardStatus.Closed)
                {
                    // On iOS a closed keyboard sets the bottom margin to -1 and returns
                    // early. That skips the safe-area adjustment below.
                    TextCommentGrid.Margin = new Thickness(0, 0, 0, -1);
                    return;
                }

                if (keyboardStatus == KeyboardStatus.Opening)
                {
                    TextCommentGrid.Margin = new Thickness(0, 0, 0, On<iOS>().SafeAreaInsets().Bottom - 1);
                }
            }
        }

        void OnFirstItemAppearing(object sender, EventArgs e)
        {
            // Both first-item handlers do nothing while the keyboard is open or before FinishLoad;
            // this one shows the grid and the other hides it.
            if (!keyboardIsOpened && loadHeaderFinished)
                ShowTextCommentGrid();
        }

        void OnFirstItemDisappearing(object sender, EventArgs e)
        {
            if (!keyboardIsOpened && loadHeaderFinished)
                HideTextCommentGrid();
        }

        void ShowTextCommentGrid()
        {
            bool isVisible = false;

            // The grid is shown only when the article item exists and allows comments; otherwise
            // it is set hidden explicitly.
            if (BindingContext?.ZHArticleItem != null && BindingContext.ZHArticleItem.AllowsComments)
                isVisible = true;

            TextCommentGrid.IsVisible = isVisible;
        }

        void HideTextCommentGrid()
        {
            TextCommentGrid.IsVisible = false;
        }

        void FinishLoad()
        {
            loadHeaderFinished = true;
            var headerHeight = (ArticleFlowListView.Header as View).Height;
            var limitHeight = Globals.ScreenHeight - Globals.StatusBarHeight;

            // With a screen height of 800 and a status bar of 24 the limit is 776. A 700 header
            // gives 750, so the grid is shown. A 740 header gives 790, so the grid waits for the
            // first-item events.
            if (headerHeight + 50 < limitHeight)
                ShowTextCommentGrid();
        }
    }
}
