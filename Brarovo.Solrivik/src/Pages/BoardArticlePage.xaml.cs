/*
 * Displays a board article with its comment list, a comment entry grid and an image carousel with
 * indicator dots. The first appearance awaits the binding context's initialization before
 * FinishLoad marks the header loaded, which enables the list's first-item events to toggle the
 * comment grid. Each appearance subscribes to a messaging-center message and list events, and each
 * disappearance removes them again. An answer request stores the target comment id, and sending
 * uses that id to choose between a reply and a new comment. Closing the keyboard clears the id.
 */
using System.Linq;
using System.Threading.Tasks;
using CarouselView.FormsPlugin.Abstractions;
using DLToolkit.Forms.Controls;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.ContentViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    public partial class BoardArticlePage : BoardArticlePageXaml
    {
        /// <summary>
        /// Target of the next send. Null or empty means a new top-level comment. It is set by
        /// OpenKeyboardAndScrollToAnswerAsync and cleared when the keyboard closes.
        /// </summary>
        string commentIdToAnswer;
        /// <summary>
        /// Stays false until FinishLoad runs, so first-item events cannot toggle the comment grid
        /// before the header is measured.
        /// </summary>
        bool loadHeaderFinished = false;
        bool keyboardIsOpened = false;

        public BoardArticlePage()
        {
            InitializeComponent();
        }

        protected override async void OnFirstAppearing()
        {
            base.OnFirstAppearing();
            // FinishLoad runs only after initialization completes, so the header height it checks
            // reflects the loaded content.
            await BindingContext.InitializeAsync();
            FinishLoad();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            SiteHeadersGlobals.CurrentSiteValue = SiteHeadersGlobals.BoardsValue;

            MessagingCenter.Instance.Send(Application.Current, "MESSAGING_CENTER_RESIZABLE_PAGE", true);

            // Pairs with the Unsubscribe in OnDisappearing so the handler is registered once per
            // appearance. The returned task is not awaited.
            MessagingCenter.Instance.Subscribe<string>(this, "OPEN_KEYBOARD_TO_ANSWER_COMMENT", (commentId) =>
            {
                OpenKeyboardAndScrollToAnswerAsync(commentId).ConfigureAwait(false);
            });
            // These handlers are detached in OnDisappearing, which prevents them from piling up
            // over repeated appearances.
            FlowListView.OnFirstItemAppearing += OnFirstItemAppearing;
            FlowListView.OnFirstItemDisappearing += OnFirstItemDisappearing;
            RootPage.Instance().HideSlideUpMenu(false);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            MessagingCenter.Instance.Send(Application.Current, "MESSAGING_CENTER_RESIZABLE_PAGE", false);

            MessagingCenter.Instance.Unsubscribe<string>(this, "OPEN_KEYBOARD_TO_ANSWER_COMMENT");

            FlowListView.OnFirstItemAppearing -= OnFirstItemAppearing;
            FlowListView.OnFirstItemDisappearing -= OnFirstItemDisappearing;
            RootPage.Instance().ShowSlideUpMenu();
        }

        #region Keyboard

        protected override void OnKeyboardStatusChanged(KeyboardStatus keyboardStatus)
        {
            base.OnKeyboardStatusChanged(keyboardStatus);

            // Reset on every status change, so only Opened or Opening leave the flag true.
            keyboardIsOpened = false;

            if (keyboardStatus == KeyboardStatus.Opened || keyboardStatus == KeyboardStatus.Opening)
            {
                keyboardIsOpened = true;
            }
            // On Android a Closed status also clears the pending answer. Elsewhere only Closing
            // does. After clearing, the next send posts a new comment.
            if (keyboardStatus == KeyboardStatus.Closing || (Device.RuntimePlatform == Device.Android && keyboardStatus == KeyboardStatus.Closed))
            {
                commentIdToAnswer = null;
            }
        }

        #endregion
        #region Events
        void OnFirstItemAppearing(object sender, System.EventArgs e)
        {
            // While the keyboard is open, the grid is left as it is regardless of list scrolling.
            if (!keyboardIsOpened && loadHeaderFinished)
            {
                ShowTextCommentGrid();
            }
        }

        private void OnFirstItemDisappearing(object sender, System.EventArgs e)
        {
            if (!keyboardIsOpened && loadHeaderFinished)
            {
                HideTextCommentGrid();
            }
        }

        #endregion
        #region UI Methods

        void ShowTextCommentGrid()
        {
            bool show = false;
            // The `is var` pattern always matches, so the explicit null check is what hides the
            // grid when no article is loaded. The grid also stays hidden when the article
            // disallows comments.
            if(BindingContext?.BoardArticleItem is var article && article != null && article.AllowsComments)
            {
                show = true;
            }
            TextCommentGrid.IsVisible = show;
        }

        void HideTextCommentGrid()
        {
            TextCommentGrid.IsVisible = false;
        }

        async void SendCommentOrAnswer(object sender, System.EventArgs e)
        {
            ICommentRow addedCommentOrAnswer = null;
            // The answer path runs only when an answer target is still pending.
            if (string.IsNullOrEmpty(commentIdToAnswer))
            {
                addedCommentOrAnswer = await BindingContext?.SendCommentAsync();
            }
            else
            {
                addedCommentOrAnswer = await BindingContext.SendAnswerAsync(commentIdToAnswer);
            }

            // The list scrolls only when the send returned a row.
            if(!(addedCommentOrAnswer is null))
            {
                FlowListView.FlowScrollTo(addedCommentOrAnswer, ScrollToPosition.End, true);
            }
        }

        void FinishLoad()
        {
            loadHeaderFinished = true;
            // Example: a 600 header plus 50 gives 650, against a screen of 800 minus a 24 status
            // bar, which is 776. Since 650 < 776, the grid shows at once. A taller header leaves
            // it to OnFirstItemAppearing.
            if((FlowListView.Header as View).Height + 50 < Comun.Utils.Globals.Globals.ScreenHeight - Comun.Utils.Globals.Globals.StatusBarHeight)
            {
                ShowTextCommentGrid();
            }
        }

        async Task OpenKeyboardAndScrollToAnswerAsync(string commentId)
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

            // Set after focusing, so the next send goes out as an answer to this comment until the
            // keyboard closes.
            commentIdToAnswer = commentId;

            // The scroll target is the parent of the given comment, looked up in the bound comment
            // collection.
            var comment = BindingContext?.Comments?.GetParentComment(commentId);

            await Task.Delay(350);

            // Runs 350 ms after focusing was requested.
            FlowListView.FlowScrollTo(comment, ScrollToPosition.MakeVisible, true);
        }

        #endregion
        #region CarouselViews
        private void OnCarouselPositionSelected(object sender, CarouselView.FormsPlugin.Abstractions.PositionSelectedEventArgs e)
        {
            UpdateIndicator(CarouselImagesView.Position);
        }

        private void OnCarouselPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Indicators are rebuilt only when the carousel's item source changes, not on other
            // property changes.
            if (e.PropertyName == CarouselView.FormsPlugin.Abstractions.CarouselViewControl.ItemsSourceProperty.PropertyName)
            {
                CreateIndicatorBackground();
            }
        }

        private void OnCarouselStateChanged(object sender, CarouselState e)
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                // On Android, pull-to-refresh is disabled while the carousel is being dragged and
                // re-enabled in any other state.
                FlowListView.IsPullToRefreshEnabled = e != CarouselState.Dragging;
            }
        }

        private void CreateIndicatorBackground()
        {
            var contentView = new ContentView()
            {
                HeightRequest = 10,
                BackgroundColor = Color.Transparent,
                Content = CreateIndicators(CarouselImagesView.ItemsSource.GetCount())
            };

            // Clearing first keeps exactly one ContentView in the grid, the structure
            // UpdateIndicator walks.
            CarouselIndicatorGrid.Children.Clear();
            CarouselIndicatorGrid.Children.Add(contentView, 0, 0);
        }

        /// <summary>
        /// Create indicator marks structure for the carousel
        /// </summary>
        /// <param name="indicatorNumber">number of images in the carousel</param>
        /// <param name="position">position of selected indicator</param>
        private Grid CreateIndicators(int indicatorNumber, int position = 0)
        {
            var gridContainer = new Grid()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                ColumnSpacing = 8
            };

            // Each dot gets its own auto-width column, so its column index equals its carousel
            // position. The dot at `position` (0 by default) uses the darker image.
            for (int i = 0; i < indicatorNumber; i++)
            {
                gridContainer.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = GridLength.Auto
                });
                var image = new FFImageLoading.Forms.CachedImage()
                {
                    Source = i == position ? "carousel_indicator_gray.png" : "carousel_indicator_light_gray.png",
                    WidthRequest = 8,
                    HeightRequest = 8,
                    Aspect = Aspect.Fill
                };
                gridContainer.Children.Add(image, i, 0);
            }

            return gridContainer;
        }

        private void UpdateIndicator(int position)
        {
            foreach (var child in CarouselIndicatorGrid.Children)
            {
                if (child is ContentView childHorizontal)
                {
                    if (childHorizontal.Content is Grid gridContainer)
                    {
                        int index = 0;
                        foreach (var indicatorChild in gridContainer.Children.ToList())
                        {
                            if (indicatorChild is FFImageLoading.Forms.CachedImage image)
                            {
                                // Colors a dot by comparing its column with the selected position.
                                // Example: with four dots and position 2, column 2 turns gray and
                                // columns 0, 1 and 3 turn light gray. `index` counts only
                                // CachedImage children.
                                image.Source = Grid.GetColumn(gridContainer.Children[index]) == position ? "carousel_indicator_gray.png" : "carousel_indicator_light_gray.png";
                                index++;
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
