/*
 * Drives an article detail page that lists the article and its comments in a flow list, with a
 * comment entry bar at the bottom. On appearing it subscribes to a message that focuses the editor
 * and records which comment is being answered, and on disappearing it removes that subscription
 * and the list event handlers. The list's first-item events show or hide the comment bar, but only
 * after FinishLoad has run and while the keyboard is down. Sending posts a new comment or an
 * answer, depending on the stored comment id, and then scrolls to the result.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.Model;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;
using static Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;

[assembly: XamlCompilationAttribute (XamlCompilationOptions.Compile)]
namespace Brarovo.Solrivik.Pages
{
    public partial class LocalsArticleDetailPage : LocalsArticleDetailPageXaml
    {
        /// <summary>
        /// Id of the comment being answered. Null or empty means the send action posts a top-level
        /// comment. The message handler sets it, and a closing keyboard clears it.
        /// </summary>
        private string commentIdToAnswer;
        /// <summary>
        /// Stays false until FinishLoad runs after page initialization, so the first-item handlers
        /// cannot toggle the comment bar before then.
        /// </summary>
        private bool loadHeaderFinished;
        private bool keyboardIsOpened;

        public LocalsArticleDetailPage()
        {
            InitializeComponent();
        }

        protected override async void OnFirstAppearing()
        {
            base.OnFirstAppearing();
            
            // The continuation runs once InitializePageAsync has finished, faulted or not. It
            // moves back to the main thread, because FinishLoad touches views, and waits 100 ms
            // before reading the header height.
            await BindingContext.InitializePageAsync().ContinueWith(t => {
                Device.BeginInvokeOnMainThread(async () => {
                    await Task.Delay(100);
                    FinishLoad();
                });
            });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            SiteHeadersGlobals.CurrentSiteValue = SiteHeadersGlobals.SAValue;
            
            MessagingCenter.Instance.Send(Application.Current, "MESSAGING_CENTER_RESIZABLE_PAGE", true);
            MessagingCenter.Instance.SubscribeOnThreadSafe<string>(this, "OPEN_KEYBOARD_TO_ANSWER_COMMENT", commentId =>
            {
                // The answer flow is started without being awaited, so the handler returns at
                // once.
                OpenKeyboardAndScrollToAnswerAsync(commentId).ConfigureAwait(false);
            });

            RootPage.Instance().HideSlideUpMenu();

            // Handlers are added on each appearance and removed in OnDisappearing, so each appear
            // and disappear pair leaves no extra subscription.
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

        #region Action
        /// <summary>
        /// A stored commentIdToAnswer sends the text as an answer to that comment, and otherwise as
        /// a new comment. A null result skips the scroll.
        /// </summary>
        private async void SendCommentOrAnswer(object sender, EventArgs e)
        {
            ICommentRow newComment = null;
            if (string.IsNullOrEmpty(commentIdToAnswer))
            {
                newComment = await BindingContext?.SendCommentAsync();
            }
            else
            {
                newComment = await BindingContext.SendAnswerAsync(commentIdToAnswer);
            }

            if (newComment != null)
            {
                ArticleFlowListView.FlowScrollTo(newComment, ScrollToPosition.End, true);
            }
        }

        private void GoToComments(object sender, EventArgs e)
        {
            if (ArticleFlowListView.FlowItemsSource != null)
            {
                // Scrolls to the first item of the source, taken as a LocalsCommentItem. The bar
                // is then shown whether or not a source exists.
                ArticleFlowListView.FlowScrollTo(ArticleFlowListView.FlowItemsSource.Cast<LocalsCommentItem>().FirstOrDefault(), ScrollToPosition.MakeVisible, false);
            }
            ShowTextCommentGrid();
        }
        #endregion
        
        private async Task OpenKeyboardAndScrollToAnswerAsync(string commentId)
        {
            if (!ExpandableEditor.IsFocused)
            {
                // On Android, focusing waits 50 ms first.
                if (Device.RuntimePlatform == Device.Android)
                {
                    await Task.Delay(50);
                }
                ExpandableEditor.Focus();
            }
            
            commentIdToAnswer = commentId;
            var comment = BindingContext?.Comments?.GetParentComment(commentId);
            // Waits 350 ms after focusing before scrolling to the parent comment returned for the
            // id.
            await Task.Delay(350);
            ArticleFlowListView.FlowScrollTo(comment, position:ScrollToPosition.MakeVisible, true);
        }

        protected override void OnKeyboardStatusChanged(KeyboardStatus keyboardStatus)
        {
            base.OnKeyboardStatusChanged(keyboardStatus);
            FixBottomSafeAreaMargin(keyboardStatus);

            // Every status other than Opening and Opened counts as closed, so the
            // scroll-driven show and hide of the comment bar only acts while the keyboard is down.
            keyboardIsOpened = false;
            if (keyboardStatus == KeyboardStatus.Opening || keyboardStatus == KeyboardStatus.Opened)
            {
                keyboardIsOpened = true;
            }
            
            // && binds tighter than ||, so the id is dropped on Closing on every platform, and on
            // Closed only on Android.
            if (keyboardStatus == KeyboardStatus.Closing || Device.RuntimePlatform == Device.Android && keyboardStatus == KeyboardStatus.Closed)
            {
                commentIdToAnswer = null;
            }
        }

        private void FixBottomSafeAreaMargin(KeyboardStatus keyboardStatus)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                if (keyboardStatus == KeyboardStatus.Closed)
                {
                    // On iOS only, a closed keyboard puts the bar 1 unit below the bottom. An
                    // opened one sets the bottom margin to the safe area inset minus 1, so an
                    // inset of 34 gives 33. Opening and Closing leave the margin unchanged.
                    TextCommentGrid.Margin = new Thickness(0, 0, 0, -1);
                }
                else if (keyboardStatus == KeyboardStatus.Opened)
                {
                    TextCommentGrid.Margin = new Thickness(0, 0, 0, On<iOS>().SafeAreaInsets().Bottom - 1);
                }
            }
        }
        
        void OnFirstItemAppearing(object sender, EventArgs e)
        {
            if (keyboardIsOpened == false && loadHeaderFinished)
            {
                ShowTextCommentGrid();
            }
        }

        void OnFirstItemDisappearing(object sender, EventArgs e)
        {
            if (keyboardIsOpened == false && loadHeaderFinished)
            {
                HideTextCommentGrid();
            }
        }

        private void ShowTextCommentGrid()
        {
            // The bar shows only when the article item exists and allows comments, while hiding is
            // unconditional.
            bool allowsComments = BindingContext?.LocalsArticleItem != null && BindingContext.LocalsArticleItem.AllowsComments;
            TextCommentGrid.IsVisible = allowsComments;
        }

        private void HideTextCommentGrid()
        {
            TextCommentGrid.IsVisible = false;
        }
        
        private void FinishLoad()
        {
            loadHeaderFinished = true;
            // Shows the bar at once when the header plus 50 fits the visible height. For example,
            // a 600 header on an 812 screen with a 44 status bar gives 650 < 768, so the bar
            // shows. Otherwise the first-item events decide.
            if (((View)ArticleFlowListView.Header).Height + 50 < Globals.ScreenHeight - Globals.StatusBarHeight)
            {
                ShowTextCommentGrid();
            }
        }
    }
}
