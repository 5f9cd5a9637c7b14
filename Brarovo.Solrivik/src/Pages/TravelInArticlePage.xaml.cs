/*
 * Shows a travel article whose header holds an image gallery, with a comment list and a comment
 * entry bar below it. On first appearance it initializes the view model, rebuilds the gallery and
 * marks the header as loaded. Before that, the bar does not react to list scrolling. OnAppearing
 * and OnDisappearing set up and undo the same message subscription, list events and menu state.
 * The bar is shown when the list's first item appears and hidden when it disappears, unless the
 * keyboard is open. A message carrying a comment id focuses the editor and stores the id, so the
 * next send posts an answer; closing the keyboard clears it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DLToolkit.Forms.Controls;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    public partial class TravelInArticlePage : TravelInArticlePageXaml
    {
        private static Logger log = LoggerFactory.GetLogger(typeof(TravelInArticlePage));

        /// <summary>
        /// Id of the comment being answered; null or empty makes SendCommentOrAnswer post a new
        /// top-level comment instead.
        /// </summary>
        private string commentIdToAnswer;

        /// <summary>
        /// False until FinishLoad runs; while false, the first-item scroll events leave the comment
        /// bar alone.
        /// </summary>
        private bool loadHeaderFinished;
        private bool keyboardIsOpened;

        public TravelInArticlePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// FinishLoad can run twice here: once from the continuation inside InitializePage and
        /// again after it returns.
        /// </summary>
        protected override async void OnFirstAppearing()
        {
            base.OnFirstAppearing();

            await InitializePage();
            FinishLoad();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            
            SiteHeadersGlobals.CurrentSiteValue = SiteHeadersGlobals.TravelInValue;
            MessagingCenter.Instance.Send<Application, bool>(Application.Current, "MESSAGING_CENTER_RESIZABLE_PAGE", true);
            // The handler starts the async work without awaiting it, so the message callback
            // returns at once.
            MessagingCenter.Instance.SubscribeOnThreadSafe<string>(this, "OPEN_KEYBOARD_TO_ANSWER_COMMENT", (string commentId) => 
            {
                OpenKeyboardAndScrollToAnswerAsync(commentId).ConfigureAwait(false);
            });

            // These handlers are removed again in OnDisappearing, so each appearance attaches them
            // exactly once.
            FlowListView.OnFirstItemAppearing += OnFirstItemAppearing;
            FlowListView.OnFirstItemDisappearing += OnFirstItemDisappearing;
            
            RootPage.Instance().HideSlideUpMenu();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            
            MessagingCenter.Instance.Send<Application, bool>(Application.Current, "MESSAGING_CENTER_RESIZABLE_PAGE", false);
            MessagingCenter.Instance.UnsubscribeOnThreadSafe<string>(this, "OPEN_KEYBOARD_TO_ANSWER_COMMENT");
            
            FlowListView.OnFirstItemAppearing -= OnFirstItemAppearing;
            FlowListView.OnFirstItemDisappearing -= OnFirstItemDisappearing;
            
            RootPage.Instance().ShowSlideUpMenu();
        }

        public async Task InitializePage()
        {
            // Removes the tenth child of HeaderGrid, where CreateGridGallery later appends its
            // gallery at row 9; any exception, such as when there are fewer than ten children, is
            // swallowed.
            if (HeaderGrid.Children != null)
            {
                try
                {
                    HeaderGrid.Children.RemoveAt(9);
                }
                catch
                {
                    // ignore
                }
            }

            this.loadHeaderFinished = false;

            // The continuation runs FinishLoad when initialization completes, possibly off the
            // main thread; ShowTextCommentGrid marshals its UI change back to it.
            await BindingContext.InitializeAsync()
                .ContinueWith(t =>
                {
                    FinishLoad();
                });

            // Runs after initialization, so TravelInArticleItem.Images and ImageTappedCommand are
            // available to the gallery.
            this.CreateGridGallery();
        }

        protected override void OnKeyboardStatusChanged(KeyboardStatus keyboardStatus)
        {
            base.OnKeyboardStatusChanged(keyboardStatus);
            
            // Reset on every status change, so only Opening or Opened leave it true; any
            // hide event clears it.
            this.keyboardIsOpened = false;

            if (keyboardStatus == KeyboardStatus.Opening || keyboardStatus == KeyboardStatus.Opened)
            {
                keyboardIsOpened = true;
            }
            
            // Once the keyboard closes, the next send posts a new comment instead of an answer.
            // Android also clears it on Closed.
            if (keyboardStatus == KeyboardStatus.Closing || (Device.RuntimePlatform == Device.Android && keyboardStatus == KeyboardStatus.Closed))
            {
                this.commentIdToAnswer = null;
            }
        }

        /// <summary>
        /// Scrolling back to the top brings the comment bar back, but not while typing or before
        /// the header is loaded.
        /// </summary>
        private void OnFirstItemAppearing(object sender, EventArgs e)
        {
            if (!this.keyboardIsOpened 
                && this.loadHeaderFinished)
            {
                ShowTextCommentGrid();
            }
        }
        
        private void OnFirstItemDisappearing(object sender, EventArgs e)
        {
            if (!this.keyboardIsOpened 
                && this.loadHeaderFinished)
            {
                HideTextCommentGrid();
            }
        }
        
        private void ShowTextCommentGrid()
        {
            // Defaults to false, so a missing item or one that disallows comments actively hides
            // the bar rather than leaving it as it was.
            bool commentGridIsVisible = false;

            if (BindingContext?.TravelInArticleItem != null
               && BindingContext.TravelInArticleItem.AllowsComments)
            {
                commentGridIsVisible = true;
            }
                
            Device.BeginInvokeOnMainThread(() =>
            {
                TextCommentGrid.IsVisible = commentGridIsVisible;
            });
        }
        
        private void HideTextCommentGrid()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                TextCommentGrid.IsVisible = false;
            });
        }
            
        /// <summary>
        /// Whether this sends an answer or a new comment depends only on commentIdToAnswer, which
        /// OpenKeyboardAndScrollToAnswerAsync sets and OnKeyboardStatusChanged clears.
        /// </summary>
        private async void SendCommentOrAnswer(object sender, EventArgs e)
        {
            ICommentRow comment = null;
                
            if (string.IsNullOrEmpty(this.commentIdToAnswer))
            {
                comment = await BindingContext?.SendCommentAsync();
            }
            else
            {
                comment = await BindingContext.SendAnswerAsync(this.commentIdToAnswer);
            }

            // A null result, such as from a failed send, skips the scroll; otherwise the list
            // scrolls to the new row with animation.
            if (comment != null)
            {
                FlowListView.FlowScrollTo(comment, ScrollToPosition.End, true);
            }
        }
        
        private void FinishLoad()
        {
            this.loadHeaderFinished = true;

            // Shows the bar straight away when the header is shorter than the visible screen.
            // Example: screen 800, status bar 24, header 600 gives 650 < 776, so it is shown. A
            // header of 750 gives 800, so it waits for the first-item events instead.
            if ((FlowListView.Header as View).Height + 50 < Globals.ScreenHeight - Globals.StatusBarHeight)
            {
                // En android llamamos a Device.BeginInvokeOnMainThread porque la actualizacion de la visibilidad IsVisible deja de funcionar correctamente si se llama una vez se ha mostrado la página
                if (Device.RuntimePlatform == Device.Android)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ShowTextCommentGrid();
                    });
                }
                else
                {
                    ShowTextCommentGrid();
                }
            }
        }
        
        private async Task OpenKeyboardAndScrollToAnswerAsync(string commentId)
        {
            // Focus is requested only when the editor is not already focused. Otherwise the stored
            // id is simply replaced.
            if (!ExpandableEditor.IsFocused)
            {
                // En android añadimos una espera porque el focus limpiaba el control dependiendo del Huawei
                if (Device.RuntimePlatform == Device.Android)
                {
                    await Task.Delay(50);
                }
                    
                ExpandableEditor.Focus();
            }
                
            // The id is stored after focusing, so a keyboard Opening or Opened event from the
            // focus does not clear it.
            this.commentIdToAnswer = commentId;
            // Scrolls to the parent of the answered comment, looked up by id. A fixed 350 ms pause
            // comes before the scroll.
            var comment = BindingContext?.Comments?.GetParentComment(commentId);
            await Task.Delay(350);
            FlowListView.FlowScrollTo(comment, ScrollToPosition.MakeVisible, true);
        }
        
        private void CreateGridGallery()
        {
            try
            {
                // The gallery has two equal star-width columns, and each row's height is half the
                // header width minus the margin. Example: a 400-wide header gives 180-high rows.
                double margin = 20;
                var grid = new Grid();
                grid.Margin = new Thickness(margin, margin, margin, 30);
                grid.ColumnDefinitions.Add(new ColumnDefinition() {Width = new GridLength(1, GridUnitType.Star)});
                grid.ColumnDefinitions.Add(new ColumnDefinition() {Width = new GridLength(1, GridUnitType.Star)});

                RowDefinition rowDefinition = new RowDefinition();
                var headerSize = HeaderGrid != null ? HeaderGrid.Width : Globals.ScreenWidth;
                rowDefinition.Height = headerSize / 2 - margin;
                grid.RowDefinitions.Add(rowDefinition);

                var rowIndex = 0;
                var columnIndex = 0;

                if (BindingContext?.TravelInArticleItem?.Images != null)
                {
                    foreach (var imageUrl in BindingContext.TravelInArticleItem.Images)
                    {
                        // Images fill left to right, two per row. Example: five images go to
                        // (0,0), (1,0), (0,1), (1,1) and (0,2), giving three rows.
                        if (columnIndex > 1)
                        {
                            grid.RowDefinitions.Add(rowDefinition);
                            rowIndex++;
                            columnIndex = 0;
                        }

                        Grid gridImage = new Grid();
                        // Binding the cell to itself ties HeightRequest to its own Width, keeping
                        // each image cell square.
                        gridImage.BindingContext = gridImage;
                        gridImage.SetBinding(HeightRequestProperty, "Width");
                        
                        CachedImage cachedImage = new CachedImage()
                        {
                            Source = ImageSource.FromUri(new Uri(imageUrl)),
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Aspect = Aspect.AspectFill,
                            DownsampleWidth = HeaderGrid.Width,
                            DownsampleUseDipUnits = true
                        };
                        gridImage.Children.Add(cachedImage);

                        TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                        tapGestureRecognizer.Command = BindingContext.ImageTappedCommand;
                        // Tapping an image runs the view model's ImageTappedCommand with that
                        // image's URL as parameter.
                        tapGestureRecognizer.CommandParameter = imageUrl;
                        gridImage.GestureRecognizers.Add(tapGestureRecognizer);

                        grid.Children.Add(gridImage, columnIndex, rowIndex);

                        columnIndex++;
                    }
                }

                HeaderGrid.Children.Add(grid, 0, 9);
            }
            catch (Exception exception)
            {
                log.WriteLine(exception);
            }
        }
        
        private void GoToComments(object sender, EventArgs e)
        {
            if (FlowListView.FlowItemsSource != null)
            {
                // Scrolls without animation to the first list item, read as a TravelInCommentItem.
                // The bar is then shown if comments are allowed.
                FlowListView.FlowScrollTo(FlowListView.FlowItemsSource.Cast<TravelInCommentItem>().FirstOrDefault(), ScrollToPosition.MakeVisible, false);
            }

            ShowTextCommentGrid();
        }
        
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            
        }
    }
}
