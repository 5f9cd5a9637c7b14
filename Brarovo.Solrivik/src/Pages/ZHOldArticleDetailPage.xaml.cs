/*
 * Drives an article detail page whose list view shows the article header, an image gallery and
 * comments, with a comment entry box that is shown or hidden by scroll position and keyboard
 * state. On first appearance the view model initializes the page; then, on the main thread, the
 * gallery grid is built and FinishLoad marks the header ready and may show the entry box. While
 * the page is visible it subscribes to a reply-request message and to first-item list events, and
 * OnDisappearing removes each of these. Sending uses the stored reply target to choose between
 * posting a new comment and posting an answer, then scrolls to the returned row.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using FFImageLoading.Forms;
using DLToolkit.Forms.Controls;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.Utils;
using Brarovo.Solrivik.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Brarovo.Solrivik.ContentViews.InetNavigationBar;

namespace Brarovo.Solrivik.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ZHOldArticleDetailPage : ZHOldArticleDetailPageXaml
    {

        #region Properties

        /// <summary>
        /// Reply target: when null or empty, the next send posts a top-level comment. It is set in
        /// OpenKeyboardAndScrollToAnswerAsync and cleared in OnKeyboardStatusChanged.
        /// </summary>
        string commentIdToAnswer;
        /// <summary>
        /// Stays false until FinishLoad runs, so first-item events that fire before the gallery is
        /// built do not toggle the entry box.
        /// </summary>
        bool loadHeaderFinished;
        bool keyboardIsOpened;

        #endregion

        #region Constructor

        public ZHOldArticleDetailPage()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods/Implementation of the interface

        protected override async void OnFirstAppearing()
        {
            base.OnFirstAppearing();
            // ContinueWith runs once initialization ends, even if that task faulted. The UI work
            // is marshalled back to the main thread because the continuation may run on another
            // thread. The 100 ms delay comes before FinishLoad reads the header height.
            await BindingContext.InitializePageAsync()
                .ContinueWith(t => Device.BeginInvokeOnMainThread(async () =>
                {
                    CreateImageGallery();
                    await Task.Delay(100);
                    FinishLoad();
                }));
	    }

        protected override void OnAppearing ()
        {
            base.OnAppearing();
            Brarovo.Solrivik.Comun.Utils.SiteHeadersGlobals.CurrentSiteValue = Brarovo.Solrivik.Comun.Utils.SiteHeadersGlobals.ZHValue;
            MessagingCenter.Instance.Send(Application.Current, "MESSAGING_CENTER_RESIZABLE_PAGE", true);
	        // The subscription is made on every appearance and removed in OnDisappearing, so only
	        // a visible page reacts to reply requests.
	        MessagingCenter.Instance.SubscribeOnThreadSafe<string>(
				this, "OPEN_KEYBOARD_TO_ANSWER_COMMENT_ZH",
				(commentId) => OpenKeyboardAndScrollToAnswerAsync(commentId).ConfigureAwait(false));
            RootPage.Instance(null).HideSlideUpMenu(false);
            // These handlers are added here and removed in OnDisappearing, so repeated appearances
            // do not stack duplicate handlers.
            ArticleFlowListView.OnFirstItemAppearing += OnFirstItemAppearing;
            ArticleFlowListView.OnFirstItemDisappearing += OnFirstItemDisappearing;
        }

        protected override void OnDisappearing ()
        {
            base.OnDisappearing();
            MessagingCenter.Instance.Send(Application.Current, "MESSAGING_CENTER_RESIZABLE_PAGE", false);
            MessagingCenter.Instance.UnsubscribeOnThreadSafe<string>(this, "OPEN_KEYBOARD_TO_ANSWER_COMMENT_ZH");
            RootPage.Instance(null).ShowSlideUpMenu();
            ArticleFlowListView.OnFirstItemAppearing -= OnFirstItemAppearing;
            ArticleFlowListView.OnFirstItemDisappearing -= OnFirstItemDisappearing;
        }

        async void SendCommentOrAnswer (object sender, EventArgs e)
        {
            ICommentRow newCommentRow = null;

            // For example, after a reply request for a comment, commentIdToAnswer holds that
            // comment's id and SendAnswerAsync is used; otherwise SendCommentAsync posts a new
            // comment.
            if (string.IsNullOrEmpty(commentIdToAnswer))
                newCommentRow = await BindingContext?.SendCommentAsync();
            else
                newCommentRow = await BindingContext.SendAnswerAsync(commentIdToAnswer);
            
            // When the send returns null, the list does not scroll.
            if (newCommentRow != null)
                ArticleFlowListView.FlowScrollTo(newCommentRow, ScrollToPosition.End, true);
        }

        void GoToComments (object sender, EventArgs e)
        {
            // Scrolls to the first item of the items source without animation, then shows the
            // entry box whatever the keyboard state is.
            if (ArticleFlowListView.FlowItemsSource != null)
                ArticleFlowListView.FlowScrollTo(ArticleFlowListView.FlowItemsSource.Cast<ZHCommentItem>().FirstOrDefault(), ScrollToPosition.MakeVisible, false);
            
            ShowTextCommentGrid();
        }

		async Task OpenKeyboardAndScrollToAnswerAsync (string commentId)
		{
			// Focus is requested only when the editor is not already focused, so a second reply
			// request while typing only changes the target and scrolls.
			if(!ExpandableEditor.IsFocused)
			{
				if (Device.RuntimePlatform == Device.Android)
					await Task.Delay(50); // Needs some delay after Popup closes
				
				ExpandableEditor.Focus();
			}

			// Assigned after Focus so the Android Closed reset cannot clear it.
			commentIdToAnswer = commentId;
            // Looks up the parent comment row by id; if the view model or its comments are null,
            // comment is null.
            IParentCommentRow comment = BindingContext?.Comments?.GetParentComment(commentId);
			await Task.Delay(350); // Needs some delay after keyboard shows
			ArticleFlowListView.FlowScrollTo(comment, ScrollToPosition.MakeVisible, true);
		}

		protected override void OnKeyboardStatusChanged (KeyboardStatus keyboardStatus)
		{
			base.OnKeyboardStatusChanged(keyboardStatus);
			
			// Opening counts as open too, so the box is not hidden while the keyboard is
			// animating in.
			keyboardIsOpened = false;
			if (keyboardStatus == KeyboardStatus.Opened || keyboardStatus == KeyboardStatus.Opening)
			{
				keyboardIsOpened = true;
			}

			// Leaving the keyboard drops the reply target, so the next send posts a top-level
			// comment. On Android this also happens on Closed, so the
			// target must be set after focusing; OpenKeyboardAndScrollToAnswerAsync focuses first,
			// then assigns.
			if (keyboardStatus == KeyboardStatus.Closing 
			                       || (Device.RuntimePlatform == Device.Android && keyboardStatus == KeyboardStatus.Closed))
			{
				commentIdToAnswer = null;
			}
		}

		void OnFirstItemAppearing(object sender, EventArgs e)
        {
            // While the keyboard is open, the box keeps its current state, so scrolling while
            // typing does not hide the editor. Otherwise the box is shown when the first list item
            // scrolls into view and hidden when it scrolls away.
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
			
			// Even when asked to show, the box stays hidden unless the article item exists and
			// allows comments.
			if (BindingContext?.ZHArticleItem != null && BindingContext.ZHArticleItem.AllowsComments)
				isVisible = true;
			
            TextCommentGrid.IsVisible = isVisible;
        }

        void HideTextCommentGrid()
        {
            TextCommentGrid.IsVisible = false;
        }

        void FinishLoad ()
        {
            loadHeaderFinished = true;
            // Shows the box right away when the header plus 50 fits below the status bar. For
            // example, with a header of 600, a screen of 800 and a status bar of 24, 650 < 776, so
            // the box is shown; otherwise it waits for the first-item events.
            if ((ArticleFlowListView.Header as View).Height + 50 < Globals.ScreenHeight - Globals.StatusBarHeight)
                ShowTextCommentGrid();
        }

        void CreateImageGallery()
        {
            // Clearing first lets the gallery be rebuilt from scratch; with no media items it
            // stays empty and gets no margin.
            Gallery.RowDefinitions.Clear();
            Gallery.ColumnDefinitions.Clear();
            Gallery.Children.Clear();

            if (BindingContext?.ZHArticleItem?.GalleryMediaItems == null 
                || !BindingContext.ZHArticleItem.GalleryMediaItems.Any())
                return;

            double margen = 20;
            Gallery.Margin = new Thickness(margen, margen, margen, 30);

            // The same column and row definition instances are reused, giving two equal star-width
            // columns and rows sized to their content.
            var column = new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)};
            Gallery.ColumnDefinitions.Add(column);
            Gallery.ColumnDefinitions.Add(column);

            var row = new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)};
            Gallery.RowDefinitions.Add(row);

            int gridRow = 0;
            int gridColumn = 0;

            var galleryMediaItems = BindingContext.ZHArticleItem.GalleryMediaItems.ToList();
            foreach (var item in galleryMediaItems)
            {
                // Items fill left to right, two per row: item 0 goes to column 0, row 0; item 1 to
                // column 1, row 0; item 2 starts row 1 at column 0.
                if (gridColumn > 1)
                {
                    Gallery.RowDefinitions.Add(row);
                    gridRow += 1;
                    gridColumn = 0;
                }

                var grid = new Grid();
                // The grid is bound to itself, with HeightRequest bound to Width, so each cell's
                // height follows the width its column gives it and the cell stays square.
                grid.BindingContext = grid;
                grid.SetBinding(HeightRequestProperty, "Width");

                // The image is downsampled to the header's width in device-independent units and
                // fills the square cell with AspectFill cropping.
                var image = new CachedImage {
                    Source = ImageSource.FromUri(new Uri(item.ImageUrl)),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Aspect = Aspect.AspectFill,
                    DownsampleWidth = Header.Width,
                    DownsampleUseDipUnits = true 
                };
                grid.Children.Add(image);

                // Video items get a centered 60x60 play icon drawn over the thumbnail.
                if (item.IsVideo) {
                    grid.Children.Add(new CachedImage {
                        Source = "ic_play_button.png",
                        HeightRequest = 60,
                        WidthRequest = 60,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        Aspect = Aspect.AspectFit,
                        IsVisible = item.IsVideo
                        });
                }
                
                // Tapping a cell runs the view model's MediaTappedCommand with that media item as
                // the parameter.
                var tapGesture = new TapGestureRecognizer { 
                    Command = BindingContext.MediaTappedCommand,
                    CommandParameter = item
                };
                grid.GestureRecognizers.Add(tapGesture);

                Gallery.Children.Add(grid, gridColumn, gridRow);
                gridColumn += 1;
            }
        }

        #endregion
    }
}
