/*
 * Shows a carousel of fashion details and manages the comment entry bar, TextCommentGrid, that
 * goes with it. OnAppearing sets the current site, sends the resizable-page message, may hide the
 * root slide-up menu and subscribes to requests to answer a comment; it then starts the binding
 * context's initialization, with FinishLoad as its continuation. OnDisappearing undoes the
 * message, the menu and the subscription. The grid's visibility depends on list item events,
 * carousel position, keyboard state and CommentsAreEnabled. SendCommentOrAnswer posts a new
 * comment or an answer, depending on whether commentIdToAnswer is set.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Brarovo.Solrivik.ContentViews;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Utils;
using Brarovo.Solrivik.Comun.Services;
using CarouselView.FormsPlugin.Abstractions;

namespace Brarovo.Solrivik.Pages
{
    using System.Reactive.Linq;
    using Brarovo.Solrivik.Comun.Utils.Globals;

    public partial class FashionDetailCarouselPage : FashionDetailCarouselPageXaml
    {
        /// <summary>
        /// True only while the keyboard is Opening or Opened; while it is true, the first-item
        /// handlers leave the grid alone.
        /// </summary>
        private bool keyboardOpened;
        /// <summary>
        /// Reset on every appearance and set by FinishLoad once a current detail exists; the
        /// first-item handlers do nothing until it is set.
        /// </summary>
        private bool loadHeaderFinished;
        /// <summary>
        /// When non-empty, the next send posts an answer to this comment instead of a new comment.
        /// </summary>
        private string commentIdToAnswer;
        /// <summary>
        /// Set only through the second constructor, so the parameterless one leaves the root menu
        /// handling active.
        /// </summary>
        readonly bool avoidRootMenuVisibilityHandling;

        public FashionDetailCarouselPage()
        {
            InitializeComponent();
        }

        public FashionDetailCarouselPage(bool avoidRootMenuVisibilityHandling) : this()
        {
            this.avoidRootMenuVisibilityHandling = avoidRootMenuVisibilityHandling;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            //Inicializacion de globals
            SiteHeadersGlobals.CurrentSiteValue = SiteHeadersGlobals.FashionValue;

            MessagingCenter.Send(Xamarin.Forms.Application.Current, "MESSAGING_CENTER_RESIZABLE_PAGE", true);

            if (!avoidRootMenuVisibilityHandling)
            {
                RootPage.Instance(null).HideSlideUpMenu(false);
            }

            // This subscription is paired with the unsubscribe in OnDisappearing, so each
            // appearance registers one handler. The task is started but not awaited, so the
            // handler returns at once.
            MessagingCenter.Instance.SubscribeOnThreadSafe<string>(this, "OPEN_KEYBOARD_TO_ANSWER_COMMENT", (commentId) =>
            {
                OpenKeyboardAndScrollToAnswerAsync(commentId).ConfigureAwait(false);
            });
            // Cleared before initialization starts, so the list events cannot toggle the grid
            // until FinishLoad has run.
            this.loadHeaderFinished = false;
            // ContinueWith with no options runs FinishLoad whether InitializeAsync succeeds or
            // fails.
            this.BindingContext.InitializeAsync().ContinueWith((t)=>FinishLoad()); // Tarea en segundo plano

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            MessagingCenter.Send(Xamarin.Forms.Application.Current, "MESSAGING_CENTER_RESIZABLE_PAGE", false);

            if (!avoidRootMenuVisibilityHandling)
            {
                RootPage.Instance(null).ShowSlideUpMenu();
            }

            MessagingCenter.Instance.UnsubscribeOnThreadSafe<string>(this, "OPEN_KEYBOARD_TO_ANSWER_COMMENT");
        }

        private void OnFirstItemAppearing(object sender, EventArgs e)
        {          
            // Reacts only to the list bound to the current detail, so lists belonging to other
            // carousel items are ignored.
            if ((sender as FlowListView)?.BindingContext == BindingContext.CurrentFashionDetail && keyboardOpened == false && this.loadHeaderFinished)
            {
                ShowTextCommentGrid();
            }

        }

        private void OnFirstItemDisappearing(object sender, EventArgs e)
        {
            // The keyboard check keeps the grid visible while the user is typing.
            if ((sender as FlowListView)?.BindingContext == BindingContext.CurrentFashionDetail && keyboardOpened == false && this.loadHeaderFinished)
            {
                HideTextCommentGrid();
            }
        }

        private void OnGoToCommentsTapped(object sender, EventArgs e)
        {
            ShowTextCommentGrid();
        }

        private void OnCarouselPositionSelected(object sender, PositionSelectedEventArgs e)
        {            
           // This handler only hides the grid; showing it again is left to the other handlers.
           if (!BindingContext.CommentsAreEnabled())
           {
               HideTextCommentGrid();
           }
        }

        protected override void OnKeyboardStatusChanged(KeyboardStatus keyboardStatus)
        {
            base.OnKeyboardStatusChanged(keyboardStatus);

            FixBottomSafeAreaMargin(keyboardStatus);

            // Reset on every status, so only Opening or Opened leave the flag set.
            keyboardOpened = false;

            if (keyboardStatus == KeyboardStatus.Opening || keyboardStatus == KeyboardStatus.Opened)
            {
                keyboardOpened = true;            
            }
            
            // && binds tighter than ||, so this is Closing on any platform, or Closed on Android
            // only.
            if (keyboardStatus == KeyboardStatus.Closing || Device.RuntimePlatform == Device.Android && keyboardStatus == KeyboardStatus.Closed) { 
                // Hay dos casos si has abierto el teclado para contestar y la has vuelto a cerrar directamente, el focus
                // no se limpia por lo que ahora en hide ponemos el id a null por precaucion.

                commentIdToAnswer = null;
            }
        }

        /// <summary>
        /// Se ha detectado que en modeles con boton de Home a pantalla
        /// completa se debe aplicar un ajuste del margin inferior
        /// </summary>
        private void FixBottomSafeAreaMargin(KeyboardStatus keyboardStatus)
        {
            // Only iOS is adjusted, and only for Closed and Opened; Opening and Closing keep the
            // current margin. For example, with a bottom inset of 34, Opened gives a bottom margin
            // of 33 and Closed gives -1.
            if (Device.RuntimePlatform == Device.iOS)
            {
                if (keyboardStatus == KeyboardStatus.Closed)
                {
                    TextCommentGrid.Margin = new Thickness(0, 0, 0, -1);
                } 
                else if (keyboardStatus == KeyboardStatus.Opened)
                {
                    TextCommentGrid.Margin = new Thickness(0, 0, 0, On<iOS>().SafeAreaInsets().Bottom - 1);
                }
            }
        }

        
        private async void SendCommentOrAnswer(object sender, EventArgs e)
        {
            ICommentRow newComment = null;

            // A null or empty id means no comment is being answered.
            if (String.IsNullOrEmpty(commentIdToAnswer))
            {
                newComment = await this.BindingContext?.SendCommentAsync();
            }
            else
            {
                newComment = await this.BindingContext.SendAnswerAsync(commentIdToAnswer);
            }

            // The list scrolls only when a row comes back.
            if (newComment != null)
            {
                this.BindingContext.CurrentFashionDetail?.ScrollToItem?.Invoke(newComment, ScrollToPosition.MakeVisible);
            }
        }

        private void ShowTextCommentGrid()
        {
            bool commentPermission = false;

            // Because commentPermission follows CommentsAreEnabled, calling this method hides the
            // grid when comments are disabled.
            if (this.BindingContext.CommentsAreEnabled())
            {
                commentPermission = true;
            }

            // Only the visibility change is marshalled to the main thread, because callers such as
            // FinishLoad can run on a background thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                TextCommentGrid.IsVisible = commentPermission;
            });
        }

        private void HideTextCommentGrid()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                TextCommentGrid.IsVisible = false;
            });
        }

        private async Task FinishLoad()
        {
            // With no current detail, loadHeaderFinished stays false, so the list events never
            // toggle the grid during this appearance.
            if (this.BindingContext.CurrentFashionDetail == null)
                return;
            this.loadHeaderFinished = true;

            await Task.Delay(200);

            // The detail is checked again because it can change during the delay. With a screen
            // height of 800 and a status bar of 20, a header of 700 gives 750 < 780 and the grid
            // is shown; a header of 740 gives 790 and it is not.
            if (this.BindingContext.CurrentFashionDetail != null && (this.BindingContext.CurrentFashionDetail.HeaderHeight + 50) < Globals.ScreenHeight - Globals.StatusBarHeight)
            {
                // Si el detalle en el que has entrado tiene pocos comentarios no muestra la entrada de comentario => mostramos, siempre que el detalle tenga comentarios.
                ShowTextCommentGrid();
            }
        }

        private async Task OpenKeyboardAndScrollToAnswerAsync(string commentId)
        {
            if (!ExpandableEditor.IsFocused)
            {
                // Para que funcione en android añadimos un delay de 50ms.
                // Se necesita que este visible el teclado para que el scroll funca bien.
                if(Device.RuntimePlatform == Device.Android)
                    await Task.Delay(50);
                
                ExpandableEditor.Focus();
            }

            // Stored after focusing, so the next send becomes an answer unless the keyboard closes
            // first and clears the id.
            commentIdToAnswer = commentId;

            IParentCommentRow comment = this.BindingContext?.CurrentFashionDetail?.DetailCommentItems?.GetParentComment(commentId);

            // The first scroll happens about 350 ms after focusing and the second about 100 ms
            // later, both to the same parent comment.
            await Task.Delay(350);
            this.BindingContext?.CurrentFashionDetail?.ScrollToItem?.Invoke(comment, ScrollToPosition.MakeVisible);

            // hacemos el segundo scroll de asurancia para cuando android no hace caso.
            await Task.Delay(100);
            this.BindingContext?.CurrentFashionDetail?.ScrollToItem?.Invoke(comment, ScrollToPosition.MakeVisible);
        }
    }
}
