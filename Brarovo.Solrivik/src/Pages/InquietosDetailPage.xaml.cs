/*
 * Drives a detail page with an image carousel, a flow list of comments and a bottom grid for
 * typing a comment. On first appearance the view model loads its data, and once that completes
 * FinishLoad runs on the main thread to mark the header as loaded and possibly show the comment
 * grid. OnAppearing wires list events and messaging-center subscriptions, and OnDisappearing
 * removes the list and messaging ones. The keyboard state and commentIdToAnswer together decide
 * whether sending posts a new comment or an answer. Carousel indicator dots are built once from
 * the item count and refreshed whenever the carousel position changes.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.ContentViews;
using Brarovo.Solrivik.Utils;
using Brarovo.Solrivik.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using static Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;
using CarouselView.FormsPlugin.Abstractions;
using CarouselViewControl = CarouselView.FormsPlugin.Abstractions.CarouselViewControl;
using FFImageLoading.Forms;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Services;

namespace Brarovo.Solrivik.Pages
{
    public partial class InquietosDetailPage : InquietosDetailPageXaml
    {
        #region Private variables

        /// <summary>
        /// Recomputed on every keyboard status change; true for Opening or Opened, and while true
        /// the list events leave the comment grid alone.
        /// </summary>
        bool keyboardOpened;
        /// <summary>
        /// Set only by FinishLoad, so first-item events that arrive before the load completes are
        /// ignored.
        /// </summary>
        bool loadHeaderFinished;
        /// <summary>
        /// Set on first appearance and cleared once the first ItemsSource change has built the
        /// indicators, so they are created a single time.
        /// </summary>
        bool isFirstAppearing;
        /// <summary>
        /// Id of the comment being answered; null or empty makes sending post a new comment
        /// instead. Set by OpenKeyboardAndScrollToAnswerAsync and cleared when the keyboard closes.
        /// </summary>
        string commentIdToAnswer;

        #endregion

        public InquietosDetailPage()
        {
            InitializeComponent();
        }

        #region Lifecycle

        protected override void OnFirstAppearing()
        {
            base.OnFirstAppearing();
            isFirstAppearing = true;

            // The continuation may run off the UI thread, so FinishLoad is marshalled to the main
            // thread; a faulted or cancelled load never calls it and loadHeaderFinished stays
            // false.
            BindingContext
                .LoadDataAsync()
                .ContinueWith(t =>
                {
                    if (t.Status == TaskStatus.RanToCompletion)
                    {
                        Device.BeginInvokeOnMainThread(FinishLoad);
                    }
                });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            SiteHeadersGlobals.CurrentSiteValue = SiteHeadersGlobals.InetValue;

            CarouselView.PropertyChanged += CarouselView_PropertyChanged;

            DataFlowListView.OnFirstItemAppearing += OnFirstItemAppearing;
            DataFlowListView.OnFirstItemDisappearing += OnFirstItemDisappearing;

            // Lets the view model request a scroll to the comments; the work is posted to the main
            // thread.
            MessagingCenter.Instance.SubscribeOnThreadSafe<InquietosDetailViewModel>(this, "GoToComments", sender =>
            {
                Device.BeginInvokeOnMainThread(GoToComments);
            });

            MessagingCenter.Instance.SubscribeOnThreadSafe<String>(this, "OPEN_KEYBOARD_TO_ANSWER_COMMENT", commentId =>
            {
                // The task is not awaited, so the message handler returns before the focus, delay
                // and scroll complete.
                OpenKeyboardAndScrollToAnswerAsync(commentId).ConfigureAwait(false);
            });

            // Paired with the false message in OnDisappearing, so listeners see the page as
            // resizable only while it is shown.
            MessagingCenter.Send<Application, bool>(Application.Current, "MESSAGING_CENTER_RESIZABLE_PAGE", true);

            RootPage.Instance().HideSlideUpMenu();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            DataFlowListView.OnFirstItemAppearing -= OnFirstItemAppearing;
            DataFlowListView.OnFirstItemDisappearing -= OnFirstItemDisappearing;

            MessagingCenter.Instance.UnsubscribeOnThreadSafe<InquietosDetailViewModel>(this, "GoToComments");
            MessagingCenter.Instance.UnsubscribeOnThreadSafe<String>(this, "OPEN_KEYBOARD_TO_ANSWER_COMMENT");

            MessagingCenter.Send<Application, bool>(Application.Current, "MESSAGING_CENTER_RESIZABLE_PAGE", false);

            RootPage.Instance().ShowSlideUpMenu();
        }

        #endregion

        #region Control events

        /// <summary>
        /// Shows the grid when the list reports its first item appearing, but only after the header
        /// load and while the keyboard is closed.
        /// </summary>
        void OnFirstItemAppearing(object sender, EventArgs e)
        {
            if (!keyboardOpened && loadHeaderFinished)
            {
                ShowTextCommentGrid();
            }
        }

        void OnFirstItemDisappearing(object sender, EventArgs e)
        {
            if (!keyboardOpened && loadHeaderFinished)
            {
                HideTextCommentGrid();
            }
        }

        protected override void OnKeyboardStatusChanged(Comun.Utils.KeyboardStatus keyboardStatus)
        {
            base.OnKeyboardStatusChanged(keyboardStatus);

            FixBottomSafeAreaMargin(keyboardStatus);

            // Reset first so Closing, Closed and any other status all leave the flag false.
            keyboardOpened = false;

            if (keyboardStatus == KeyboardStatus.Opening || keyboardStatus == KeyboardStatus.Opened)
            {
                keyboardOpened = true;
            }

            // Closing clears the answer target on every platform; Closed clears it only on
            // Android.
            if (keyboardStatus == KeyboardStatus.Closing || (Device.RuntimePlatform == Device.Android && keyboardStatus == KeyboardStatus.Closed))
            {
                commentIdToAnswer = null;
            }
        }

        /// <summary>
        /// iOS only: Closed sets a bottom margin of -1, and Opened sets the safe-area bottom inset
        /// minus 1, e.g. an inset of 34 gives 33; Opening and Closing keep the current margin.
        /// </summary>
        void FixBottomSafeAreaMargin(KeyboardStatus keyboardStatus)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                if (keyboardStatus == KeyboardStatus.Closed)
                {
                    TextCommentGrid.Margin = new Thickness(0, 0, 0, -1);
                }
                else if (keyboardStatus == KeyboardStatus.Opened)
                {
                    TextCommentGrid.Margin = new Thickness(0, 0, 0, this.On<iOS>().SafeAreaInsets().Bottom - 1);
                }
            }
        }

        #endregion

        #region Control Actions

        /// <summary>
        /// With no answer target SendCommentAsync posts a new comment, otherwise SendAnswerAsync
        /// replies to that id; a returned row is scrolled into view at the end, a null result
        /// leaves the list where it is.
        /// </summary>
        async void SendCommentOrAnswer(object sender, EventArgs e)
        {
            ICommentRow recentComment = null;

            if (string.IsNullOrEmpty(commentIdToAnswer))
            {
                recentComment = await BindingContext?.SendCommentAsync();
            }
            else
            {
                recentComment = await BindingContext.SendAnswerAsync(commentIdToAnswer);
            }

            if (recentComment != null)
            {
                DataFlowListView.FlowScrollTo(recentComment, ScrollToPosition.End, true);
            }
        }

        void GoToComments(object sender, EventArgs e)
        {
            GoToComments();
        }

        /// <summary>
        /// Scrolls without animation to the first comment item, or to null when the source is
        /// empty, and then shows the grid whatever the header or keyboard state.
        /// </summary>
        void GoToComments()
        {
            if (DataFlowListView.FlowItemsSource != null)
            {
                DataFlowListView.FlowScrollTo(DataFlowListView.FlowItemsSource.Cast<InquietoCommentItem>().FirstOrDefault(), ScrollToPosition.MakeVisible, false);
            }

            ShowTextCommentGrid();
        }

        /// <summary>
        /// Visibility is set explicitly either way, so a detail item that is missing or disallows
        /// comments hides the grid.
        /// </summary>
        void ShowTextCommentGrid()
        {
            bool visible = false;

            if (BindingContext.InquietosDetailItem != null && BindingContext.InquietosDetailItem.AllowComments)
            {
                visible = true;
            }

            BindingContext.TextCommentGridVisible = visible;
        }

        void HideTextCommentGrid()
        {
            BindingContext.TextCommentGridVisible = false;
        }

        /// <summary>
        /// Shows the grid right away only when the header plus 50 units of free space fits on
        /// screen; e.g. a 600 header gives 650, which is under 780 on an 800 screen with a 20
        /// status bar, so it shows. Otherwise the list events decide.
        /// </summary>
        void FinishLoad()
        {
            loadHeaderFinished = true;

            float spaceFreeScreenWithoutCommentGrid = 50;

            if ((DataFlowListView.Header as View).Height + spaceFreeScreenWithoutCommentGrid < Globals.ScreenHeight - Globals.StatusBarHeight)
            {
                ShowTextCommentGrid();
            }
        }

        private async Task OpenKeyboardAndScrollToAnswerAsync(string commentId)
        {
            // Focus is requested only if the editor lacks it; on Android it is preceded by a 50 ms
            // wait.
            if (!ExpandableEditor.IsFocused)
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    await Task.Delay(50);
                }

                ExpandableEditor.Focus();
            }

            commentIdToAnswer = commentId;

            // Null-propagating lookup, so a missing view model or comment list yields a null
            // scroll target.
            IParentCommentRow comment = BindingContext?.InquietoComments?.GetParentComment(commentId);

            // The scroll happens 350 ms after the focus request.
            await Task.Delay(350);

            DataFlowListView.FlowScrollTo(comment, ScrollToPosition.MakeVisible, true);
        }

        private void CarouselView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CarouselViewControl carouselViewControl = sender as CarouselViewControl;
            InquietosDetailViewModel viewModel = carouselViewControl.BindingContext as InquietosDetailViewModel;

            // The three checks are independent, so a single ItemsSource change on first appearance
            // can both build the indicators and reset the position.
            if(e.PropertyName == CarouselViewControl.ItemsSourceProperty.PropertyName && isFirstAppearing)
            {
                CreateIndicatorBackground();
                isFirstAppearing = false;
            }

            if (e.PropertyName == CarouselViewControl.PositionProperty.PropertyName && viewModel?.InquietosDetailItem?.Carousel?.Count > 0)
            {
                UpdateIndicator(carouselViewControl.Position);
            }

            if (e.PropertyName == CarouselViewControl.ItemsSourceProperty.PropertyName && viewModel?.InquietosDetailItem?.Carousel?.Count > 0)
            {
                // Resetting to 0 can itself raise a Position change, which then refreshes the
                // dots.
                CarouselView.Position = 0;
            }
        }

        /// <summary>
        /// Wraps one dot per carousel item in a transparent 120 by 10 frame and places it in cell
        /// 0,0 of the indicator grid.
        /// </summary>
        private void CreateIndicatorBackground()
        {
            Frame background = new Frame();
            background.CornerRadius = 5;
            background.WidthRequest = 120;
            background.HeightRequest = 10;
            background.Padding = new Thickness(0);
            background.BackgroundColor = Color.Transparent;
            background.HasShadow = false;
            background.Content = CreateIndicators(CarouselView.ItemsSource.GetCount());

            CarouselIndicatorGrid.Children.Add(background, 0, 0);
        }

        /// <summary>
        /// Adds one auto-width column per item; the dot at position uses the full image and every
        /// other one the semi image, e.g. 3 items at position 0 give full, semi, semi.
        /// </summary>
        private Grid CreateIndicators(int indicatorNumber, int position = 0)
        {
            Grid grid = new Grid();

            grid.HorizontalOptions = LayoutOptions.Center;
            grid.ColumnSpacing = 5;

            ColumnDefinition columnDefinition = new ColumnDefinition();
            columnDefinition.Width = new GridLength(1, GridUnitType.Auto);

            for (int i = 0; i < indicatorNumber; i++)
            {
                grid.ColumnDefinitions.Add(columnDefinition);

                CachedImage image = new CachedImage { WidthRequest = 5, Source = "carousel_indicator.png", Aspect = Aspect.AspectFit };

                if (i == position)
                {
                    image.Source = "carousel_indicator.png";
                }
                else
                {
                    image.Source = "carousel_semi_indicator.png";
                }

                grid.Children.Add(image, i, 0);
            }

            return grid;
        }

        /// <summary>
        /// Visits every Frame in the indicator grid and marks the image whose column equals
        /// position as full and the rest as semi, e.g. position 2 of 4 dots leaves only column 2
        /// full.
        /// </summary>
        private void UpdateIndicator(int position)
        {
            for(int i=0; i < CarouselIndicatorGrid.Children.GetCount(); i++)
            {
                if(CarouselIndicatorGrid.Children.GetItem(i) is Frame)
                {
                    Grid grid = ((CarouselIndicatorGrid.Children.GetItem(i) as Frame).Content) as Grid;
                    int j = 0;
                    //to prevent InvalidOperationException because the enumeration has changed
                    foreach (var child in grid.Children.ToList())
                    {
                        if (child is CachedImage)
                        {
                            (child as CachedImage).Source = Grid.GetColumn(grid.Children[j]) == position ? "carousel_indicator.png" : "carousel_semi_indicator.png";
                            // j counts images and indexes the grid's children to read each column.
                            j++;
                        }
                    }
                }
            }

        }
        #endregion
    }
}
