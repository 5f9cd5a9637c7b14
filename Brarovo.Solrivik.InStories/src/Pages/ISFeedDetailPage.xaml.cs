/*
 * Drives the detail page for a single feed item: it shows the item's media, lets the user zoom the
 * image into an overlay owned by ISRootPage, and hosts a comment editor that posts either a new
 * comment or an answer. OnAppearing attaches theme, scroll and messaging-center handlers and then
 * loads or initializes the view model. OnDisappearing detaches those handlers and stops the video.
 * The zoom handlers run as pre-zoom, start, change and end, moving the image between the page and
 * the root overlay. commentIdToAnswer is shared state: the answer message sets it and the send
 * handler reads it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Effects;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.InStories.ContentViews;
using Brarovo.Solrivik.InStories.ViewModels;

namespace Brarovo.Solrivik.InStories.Pages
{
    public partial class ISFeedDetailPage : ISFeedDetailPageXaml
    {
        /// <summary>
        /// Created only on Android, so on other platforms it stays null and the null checks in
        /// OnAppearing and OnDisappearing skip the scroll subscription.
        /// </summary>
        ListviewScrollPositionEffect listviewScrollPositionEffect;
        /// <summary>
        /// Set while SendCommentOrAnswer awaits the view model, so a second tap during a send is
        /// ignored.
        /// </summary>
        bool isSummited;
        /// <summary>
        /// When set, the next send posts an answer to this comment instead of a new comment.
        /// It is cleared once the answer has been sent.
        /// </summary>
        string commentIdToAnswer;

        public ISFeedDetailPage()
        {
            InitializeComponent();

            ImageContentView.WidthRequest = Globals.ScreenWidth;
            VideoContentView.WidthRequest = Globals.ScreenWidth;
            GalleryContentView.WidthRequest = Globals.ScreenWidth;

            // OnAppearing removes this handler and adds it again, so it is attached once, and
            // OnDisappearing removes it.
            ISBaseViewModel.UpdateOSAppTheme += App_UpdateOSAppTheme;
        }

        private void App_UpdateOSAppTheme(object sender, OSAppTheme e)
        {
            BindingContext.GecoUserItem.ReloadPlaceholderPhoto();
        }

        protected override async void OnAppearing()
        {
            // The ?. passes a null title when FeedItem is not yet set.
            SetGoogleAnalyticsParameters(BindingContext.FeedItem?.TitleContent);
            base.OnAppearing();
            // Removing before adding keeps a single subscription across repeated appearances,
            // including the one made in the constructor.
            ISBaseViewModel.UpdateOSAppTheme -= App_UpdateOSAppTheme;
            ISBaseViewModel.UpdateOSAppTheme += App_UpdateOSAppTheme;
            
            // The page's zoomable view scales the shared overlay image from ISRootPage rather than
            // its own content.
            ZoomableView.ZoomTarget = ISRootPage.GetZoomedImage();

            if (Device.RuntimePlatform == Device.Android)
            {
                // A fresh effect is added to the list on each Android appearance.
                listviewScrollPositionEffect = new ListviewScrollPositionEffect();
                FeedFlowListView.Effects.Add(listviewScrollPositionEffect);
            }

            if (listviewScrollPositionEffect != null)
            {
                listviewScrollPositionEffect.OnScrollYChanged += OnScrollYChanged;
            }

            // All three subscriptions are removed again in OnDisappearing.
            MessagingCenter.Instance.SubscribeOnThreadSafe<string>(this, "OPEN_COMMENT_EDITOR", OpenCommentEditor);
            MessagingCenter.Instance.SubscribeOnThreadSafe<string>(this, "SCROLL_TO_COMMENTS", GoToFirstComment);
            // The answer task is started and not awaited.
            MessagingCenter.Instance.SubscribeOnThreadSafe<string>(this, "OPEN_KEYBOARD_TO_ANSWER_COMMENT", (commentId) => { OpenKeyboardAndScrollToAnswerAsync(commentId).ConfigureAwait(false); });

            // An already-initialized feed only runs Init. Otherwise data is loaded and access
            // checked; when access is denied, AvoidAccess runs and the method returns before the
            // comment grid and navigation bar are set up.
            if (BindingContext.IsInitializedFeed)
            {
                BindingContext.Init();
            }
            else
            {
                await BindingContext.LoadDataAsync();
                if (!BindingContext.FeedItem.AllowAccess)
                {
                    await BindingContext.AvoidAccess();
                    return;
                }
            }
            
            TextCommentGrid.IsVisible = true;
            // Back action first, add-publish second, the remaining two slots empty.
            new NavigationBarConfiguration(InStoriesNavigationBar.NavigationAction.Back, InStoriesNavigationBar.NavigationAction.AddPublish, InStoriesNavigationBar.NavigationAction.None, InStoriesNavigationBar.NavigationAction.None).Configure(NavigationBar);
            // Sends true here; OnDisappearing sends false.
            MessagingCenter.Send(Application.Current, "MESSAGING_CENTER_RESIZABLE_PAGE", true);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ISBaseViewModel.UpdateOSAppTheme -= App_UpdateOSAppTheme;
            
            if (listviewScrollPositionEffect != null)
            {
                listviewScrollPositionEffect.OnScrollYChanged -= OnScrollYChanged;
            }

            TextCommentGrid.IsVisible = true;
            ISRootPage.HideZoomedImage();
            
            // The player is force-disposed only when the last page on the navigation stack is an
            // ISFeedDetailPage.
            if (BindingContext.FeedItem.HasVideo && Navigation?.NavigationStack?.Last() is ISFeedDetailPage)
            {
                VideoPlayerDetail.ForceDispose();
            }

            MessagingCenter.Send(Application.Current, "MESSAGING_CENTER_RESIZABLE_PAGE", false);
            MessagingCenter.Instance.UnsubscribeOnThreadSafe<string>(this, "OPEN_COMMENT_EDITOR");
            MessagingCenter.Instance.UnsubscribeOnThreadSafe<string>(this, "SCROLL_TO_COMMENTS");
            MessagingCenter.Instance.UnsubscribeOnThreadSafe<string>(this, "OPEN_KEYBOARD_TO_ANSWER_COMMENT");
            
            if (BindingContext.FeedItem.HasVideo)
            {
                VideoPlayerDetail.StopVideo();
            }

            MessagingCenter.Send(Application.Current, "MESSAGING_CENTER_RESIZABLE_PAGE", false);
        }

        private async void SendCommentOrAnswer(object sender, EventArgs e)
        {
            // Proceeds only when the tapped grid is bound to the detail view model, the editor has
            // text, and no send is in flight.
            if (sender is Grid grid && grid.BindingContext is ISFeedDetailViewModel viewModel && !string.IsNullOrEmpty(EditorComment.Text) && !isSummited)
            {
                isSummited = true;
                EditorComment.Unfocus();
                ICommentRow comment = null;
                // An empty answer target posts a new comment; otherwise an answer to that comment.
                if(string.IsNullOrEmpty(commentIdToAnswer))
                {
                    comment = await viewModel.SendCommentAsync();
                }
                else
                {
                    comment = await viewModel.SendAnswerAsync(commentIdToAnswer);
                    // The target is cleared only when the answer returns a row, so a null result
                    // keeps it for the next send.
                    if (comment != null)
                        commentIdToAnswer = null;
                }
                if (comment != null)
                {
                    // The newly returned row is scrolled to the centre with animation.
                    FeedFlowListView.FlowScrollTo(comment, ScrollToPosition.Center, true);
                }
                isSummited = false;
            }
        }

        protected override void OnKeyboardStatusChanged(KeyboardStatus keyboardStatus)
        {
            base.OnKeyboardStatusChanged(keyboardStatus);

            // On Android an opening or open keyboard pulls the navigation bar up with a -30 top
            // margin.
            if (keyboardStatus == KeyboardStatus.Opened || keyboardStatus == KeyboardStatus.Opening)
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    NavigationBar.Margin = new Thickness(0, -30, 0, 0);
                }
            }
            // The test accepts Closed on any platform or Closing on Android, but the inner check
            // limits the reset to Android, so other platforms change nothing here.
            if (keyboardStatus == KeyboardStatus.Closed ||
                (Device.RuntimePlatform == Device.Android && keyboardStatus == KeyboardStatus.Closing))
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    NavigationBar.WindowLimitsDroid = false;
                    NavigationBar.Margin = new Thickness(0);
                }
            }
        }

        /// <summary>
        /// Loads the overlay image from the given source, or from the item's medium thumbnail when
        /// none is given.
        /// </summary>
        public void Initialize(ImageSource source = null)
        {
            if (source != null)
            {
                // The source's text form carries a "Uri: " prefix, which is removed to leave the
                // bare address.
                ISRootPage.InitializeZoomedImage(source.ToString().Replace("Uri: ", ""));
            }
            else
            {
                ISRootPage.InitializeZoomedImage(BindingContext.FeedItem.ImageItem?.Thumbnail?.Medium);
            }
            
            if (Device.RuntimePlatform == Device.iOS)
            {
                // On iOS the overlay takes the inline image's height.
                ISRootPage.GetZoomedImage().HeightRequest = FeedImage.Height;
            }
        }

        private void OnPreZoomStart(object sender, EventArgs e)
        {
            // The overlay target is assigned before the image is loaded into it.
            setZoomedTarget(sender);
            if (sender is ZoomableView zoomableView && zoomableView.Content is CachedImage image)
            {
                Initialize(image.Source);
            }
            else
            {
                Initialize();
            }

            if (Device.RuntimePlatform == Device.Android && FeedFlowListView != null)
            {
                FeedFlowListView.IsPullToRefreshEnabled = false;

                if (sender is ZoomableView)
                {
                    // On Android the view's on-screen Y coordinate becomes the target position,
                    // placing the overlay where the inline image sits.
                    var coordinates = DependencyService.Get<IViewCoordinatesService>(DependencyFetchTarget.GlobalInstance).GetCoordinates(((VisualElement)sender));
                    ((ZoomableView)sender).CurrentZoomTargetPosition = new Point(0, coordinates.Y);
                }
            }
            else if (Device.RuntimePlatform == Device.iOS)
            {
                ISRootPage.GetZoomedImage().HeightRequest = FeedImage.Height;
            }
        }

        private void OnZoomChanged(object sender, double e)
        {
            if (sender is ZoomableView zoomable)
            {
                // Maps the scale onto 0..1: with minimum 1, maximum 3 and scale 2, (2 - 1) / (3 -
                // 1) = 0.5.
                var axisX = (e - zoomable.MinimumScale) / (zoomable.MaximumScale - zoomable.MinimumScale);
                ISRootPage.OnReplyImageScaleChanged(axisX);
            }
        }
        private void OnZoomStart(object sender, EventArgs e)
        {
            // The overlay is shown and the inline image hidden, so only one copy is visible during
            // the zoom; OnZoomEnd reverses both.
            ISRootPage.ShowZoomedImage();
            FeedImage.IsVisible = false;
            if (Device.RuntimePlatform == Device.Android)
            {
                FeedFlowListView.IsPullToRefreshEnabled = false;
            }
        }

        private void OnZoomEnd(object sender, EventArgs e)
        {
            ISRootPage.HideZoomedImage();
            FeedImage.IsVisible = true;
            if (Device.RuntimePlatform == Device.Android)
            {
                FeedFlowListView.IsPullToRefreshEnabled = true;
            }
        }

        private void setZoomedTarget(object sender)
        {
            // The target is reassigned only when it differs from the current overlay image.
            if (sender is ZoomableView && ((ZoomableView)sender).ZoomTarget != ISRootPage.GetZoomedImage())
            {
                ((ZoomableView)sender).ZoomTarget = ISRootPage.GetZoomedImage();
            }
        }

        private async void OnDoubleTap(object sender, EventArgs e)
        {
            // A double tap on the image likes the feed item.
            await BindingContext.ImageLikeFeedAsync();
        }

        /// <summary>
        /// Wired to the Android list scroll effect; the value is the list's new vertical offset.
        /// </summary>
        private void OnScrollYChanged(object sender, double e)
        {
            if (sender is ZoomableView zoomable)
            {
                // al cambiar el scroll cuando estamos con el zoom activo, el zoom TARGET no hace nada porque se hace de forma interna. el target es el listview que se esá desplazando.
                // por eso tenemos que mándarle la posición al ZoomTarget.
                zoomable.CurrentZoomTargetPosition = new Point(0, e);
            }
        }

        private void OpenCommentEditor(string e)
        {
            // Messages may arrive off the UI thread, so the focus runs on the main thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Fix en iOS: el focus no funciona correctamente si no viene de una animación o acción de usuario (solo se muestra el teclado pero no se abre el editor)
                if (Device.RuntimePlatform == Device.iOS)
                {
                    await Task.Delay(50);
                }

                EditorComment.Focus();
            });
        }

        private void GoToFirstComment(string e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // Scrolls to the first item of the flow source; FirstOrDefault yields null when
                // the source is empty.
                FeedFlowListView.FlowScrollTo(FeedFlowListView.FlowItemsSource.Cast<object>().FirstOrDefault(), ScrollToPosition.MakeVisible, true);
            });
        }

        private async Task OpenKeyboardAndScrollToAnswerAsync(string commentId)
        {
            // Stored before focusing, so the next send posts an answer to this comment.
            commentIdToAnswer = commentId;

            if (!EditorComment.IsFocused)
            {
                EditorComment.Focus();
            }
            // The scroll target is the parent of the answered comment, reached 350 ms after the
            // focus request.
            var vm = FeedFlowListView.BindingContext as ISFeedDetailViewModel;
            var comment = vm?.CommentsItems?.GetParentComment(commentId);
            await Task.Delay(350);
            FeedFlowListView.FlowScrollTo(comment, ScrollToPosition.MakeVisible, true);
        }

        /// <summary>
        /// On Android, swiping the gallery turns off pull-to-refresh; selecting a position turns it
        /// back on.
        /// </summary>
        private void CarouselGalleryView_Scrolled(object sender, CarouselView.FormsPlugin.Abstractions.ScrolledEventArgs e)
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                FeedFlowListView.IsPullToRefreshEnabled = false;
            }
        }

        private void CarouselGalleryView_PositionSelected(object sender, CarouselView.FormsPlugin.Abstractions.PositionSelectedEventArgs e)
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                FeedFlowListView.IsPullToRefreshEnabled = true;
            }
        }
    }
}
