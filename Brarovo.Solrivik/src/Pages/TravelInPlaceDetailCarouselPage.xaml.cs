using System;
using System.Linq;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.ContentViews;
using Brarovo.Solrivik.Utils;
using Brarovo.Solrivik.ViewModels;
using PanCardView;
using PanCardView.EventArgs;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Pages
{
    public partial class TravelInPlaceDetailCarouselPage : TravelInPlaceDetailCarouselPageXaml
    {
        #region Fields

        private string commentIdToAnswer;
        private bool keyboardOpened;

        #endregion

        #region Properties

        private TravelInPlaceDetailViewModel CurrentTravelInDetailVM => CurrentTravelInDetailListView?.BindingContext as TravelInPlaceDetailViewModel;

        private ArticleDetailFlowListView CurrentTravelInDetailListView => CarouselControl?.CurrentView as ArticleDetailFlowListView;

        public bool NotShowSlideUpMenuOnDisappearing { get; set; }

        #endregion

        #region Constructors

        public TravelInPlaceDetailCarouselPage()
        {
            InitializeComponent();
        }

        #endregion

        #region Overrides

        protected override void OnAppearing()
        {
            base.OnAppearing();

            SiteHeadersGlobals.CurrentSiteValue = SiteHeadersGlobals.TravelInValue;

            MessagingCenter.Instance.Send(Application.Current, "MESSAGING_CENTER_RESIZABLE_PAGE", true);

            // Subscribed on appearing and removed on disappearing, so only the visible page reacts
            // to reply requests.
            MessagingCenter.Instance.SubscribeOnThreadSafe<string>(
                this,
                "OPEN_KEYBOARD_TO_ANSWER_COMMENT",
                (string commentId) => OpenKeyboardAndScrollToAnswerAsync(commentId).ConfigureAwait(false));

            RootPage.Instance().HideSlideUpMenu();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            MessagingCenter.Instance.Send(Application.Current, "MESSAGING_CENTER_RESIZABLE_PAGE", false);

            MessagingCenter.Instance.UnsubscribeOnThreadSafe<string>(
                this,
                "OPEN_KEYBOARD_TO_ANSWER_COMMENT");

            // Lets a caller keep the slide-up menu hidden when this page is left for another.
            if (!NotShowSlideUpMenuOnDisappearing)
            {
                RootPage.Instance().ShowSlideUpMenu();
            }
        }

        protected override void OnKeyboardStatusChanged(KeyboardStatus keyboardStatus)
        {
            base.OnKeyboardStatusChanged(keyboardStatus);

            // Opening counts as open so the comment box stays visible while focus moves
            // between fields.
            keyboardOpened = (keyboardStatus == KeyboardStatus.Opened || keyboardStatus == KeyboardStatus.Opening);

            // iOS raises no focus-changed status and Android raises no hide status, so the reply
            // target is cleared on Closing, or on Closed under Android, and the next send posts a
            // new comment.
            if (keyboardStatus == KeyboardStatus.Closing ||  // En iOS no se permite el focus-changed
                (Device.RuntimePlatform == "Android" && keyboardStatus == KeyboardStatus.Closed)) // En Android no tenemos el hide-keyboard
            {
                commentIdToAnswer = null;
            }
        }

        #endregion

        #region Event Handlers

        private void OnHtmlDescriptionCreationFinished(object sender, EventArgs e)
        {
            if (Device.RuntimePlatform == "iOS" &&
                sender is HtmlLabelContent htmlLabel)
            {
                htmlLabel.IsVisible = true;
            }
        }

        private async void OnPlaceItemDisappearing(CardsView view, ItemDisappearingEventArgs args)
        {
            if (((PanCardView.CardsView)CarouselControl).CurrentBackViews.IsNotNullOrEmpty())
            {
                // Consultamos los 'backPlacesFlowListView' con la acci贸n ya en marcha - distintas plataformas/versiones acarrean 'perdidas' en estructuras!
                var backPlacesFlowListView = ((PanCardView.CardsView)CarouselControl).CurrentBackViews.Where(v => v is ArticleDetailFlowListView).Cast<ArticleDetailFlowListView>().ToList();

                // Waits for the swipe animation before resetting the other cards to the top.
                await Task.Delay(300);
                foreach (var placeFLVWithCachedItems in backPlacesFlowListView)
                {
                    placeFLVWithCachedItems.ScrollToTop();
                }
            }
        }

        private void OnFirstCommentAppearing(object sender, EventArgs e)
        {
            ShowTextCommentGrid();
        }

        private void OnFirstCommentDisappearing(object sender, EventArgs e)
        {
            // Keeps the box visible while the user is typing, even if the first comment scrolls
            // out of view.
            if (!keyboardOpened)
            {
                HideTextCommentGrid();
            }
        }

        private void OnFirstOpinionTapped(object sender, EventArgs e)
        {
            ShowTextCommentGrid();
        }

        private async void SendCommentOrAnswer(object sender, EventArgs e)
        {
            var commentOrAnswer = CommentEditor.Text;

            ICommentRow commentRow = null;

            // With no reply target the text is posted as a new comment; otherwise it is sent as an
            // answer to that comment.
            if (string.IsNullOrEmpty(commentIdToAnswer))
            {
                commentRow = await CurrentTravelInDetailVM?.SendCommentAsync(commentOrAnswer);
            }
            else
            {
                commentRow = await CurrentTravelInDetailVM.SendAnswerAsync(commentIdToAnswer, commentOrAnswer);
            }

            // A null row means nothing was posted, so the typed text is kept.
            if (commentRow != null)
            {
                CommentEditor.Text = string.Empty;

                ScrollTo(CurrentTravelInDetailListView, commentRow);
            }
        }

        #endregion

        #region Private methods

        private void ShowTextCommentGrid()
        {
            var placeVM = CurrentTravelInDetailVM;

            if (placeVM != null)
            {
                // The box shows only when the current place exists and allows comments.
                TextCommentGrid.IsVisible = placeVM.TravelInPlaceItem != null && placeVM.TravelInPlaceItem.AllowsComments;
            }
        }

        private void HideTextCommentGrid()
        {
            TextCommentGrid.IsVisible = false;
        }

        private async Task OpenKeyboardAndScrollToAnswerAsync(string commentId)
        {
            var placeViewModel = CurrentTravelInDetailVM;
            var placeListView = CurrentTravelInDetailListView;

            if (placeViewModel == null || placeListView == null)
            {
                return;
            }

            if (!CommentEditor.IsFocused)
            {
                // No abrirse el teclado, no funcionan las acciones que dependen del '.SizeChanged'. Atentos a valores
                if (Device.RuntimePlatform == "Android")
                {
                    // On Android the focus is delayed slightly; without the keyboard opening,
                    // actions tied to SizeChanged do not run.
                    await Task.Delay(50);
                }
                CommentEditor.Focus();
            }
            // Set after focusing, so a keyboard status change raised by the focus cannot clear it
            // straight away.
            commentIdToAnswer = commentId;

            var comment = placeViewModel.Comments?.GetParentComment(commentId);

            // Si no, el scroll se lanza antes que se abra el teclado y no hace nada pq no sabe que necesita subir!
            await Task.Delay(350);

            // Scrollaremos hasta el final! ya que los coments est谩n por encima! primero no funcionar谩 porque no
            // se habr谩n cargado los comentarios del comment padre! y no conoceremos la posici贸n!
            ScrollTo(placeListView, comment);

            // Repetimos el scroll tras un par de delays!
            await Task.Delay(100);
            ScrollTo(placeListView, comment);
        }

        private static void ScrollTo(FlowListView flowListView, object item)
        {
            if (flowListView == null || item == null) return;

            // Scrolling the next item to the bottom edge leaves the target just above it, visible
            // over the open keyboard.
            var scrollToPosition = ScrollToPosition.End;

            var itemSource = flowListView.FlowItemsSource.Cast<object>().ToList();

            var indexOfItem = itemSource.IndexOf(item);

            var nextInCommentsItem = itemSource.ElementAtOrDefault(indexOfItem + 1);
            // If the item is last, or absent from the source (IndexOf gives -1, so index 0 is
            // taken instead), the neighbour lookup decides the target; when nothing follows, the
            // item itself is aligned to the top.
            if (nextInCommentsItem == null) // Es el 煤ltimo !
            {
                nextInCommentsItem = item;
                scrollToPosition = ScrollToPosition.Start;
            }

            flowListView.FlowScrollTo(nextInCommentsItem, scrollToPosition, true);
        }

        #endregion
    }
}
