/*
 * Shows one article as a comments list whose header is a Grid named Header, and lets the user post
 * a comment or answer one. On first display, InitializePage loads the view model and builds rows
 * in code: body blocks for corporate articles, then links, then a gallery. extraRows counts the
 * rows added from row 7 on, so a later rebuild knows which children to remove. OnAppearing
 * attaches list handlers and MessagingCenter subscriptions, and OnDisappearing detaches them.
 * commentIdToAnswer, keyboardOpened and loadHeaderFinished decide whether the comment-entry grid
 * shows and whether a send creates a comment or an answer.
 */
using DLToolkit.Forms.Controls;
using FFImageLoading.Forms;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Enums;
using Brarovo.Solrivik.Comun.Extensions;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.Comun.Views;
using Brarovo.Solrivik.ContentViews;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Utils;
using Brarovo.Solrivik.ViewModels;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    public partial class ArticleDetailPage : ArticleDetailPageXaml
    {
        /// <summary>
        /// Id of the comment being answered. When it is null or empty, SendCommentOrAnswer posts a
        /// new comment instead of an answer. OpenKeyboardAndScrollToAnswerAsync sets it, and
        /// OnKeyboardStatusChanged clears it when the keyboard closes.
        /// </summary>
        private string commentIdToAnswer;

        /// <summary>
        /// True while the keyboard is Opening or Opened. While true, the first-item handlers leave
        /// the comment-entry grid alone, so scrolling during typing does not hide the editor.
        /// </summary>
        private bool keyboardOpened = false;

        /// <summary>
        /// InitializePage sets this to false and FinishLoad sets it to true. Until then, scroll
        /// events on the first list item do not toggle the comment-entry grid.
        /// </summary>
        private bool loadHeaderFinished = false;

        /// <summary>
        /// Counts the Header rows added for corporate articles. CreateGridBody resets it to 0 and
        /// adds one per body item, then links and gallery add one each. With two body items the
        /// value goes 2, 3, 4. For other articles nothing increments it.
        /// </summary>
        private int extraRows = 0;

        /// <summary>
        /// Shared by all instances; the Create* methods write caught exceptions to it.
        /// </summary>
        private static Logger log = LoggerFactory.GetLogger(typeof(ArticleDetailPage));

        public ArticleDetailPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The page is built once, here. FinishLoad runs again after InitializePage returns, on top
        /// of the continuation inside InitializePage, so the fit check repeats with the new header
        /// rows in place.
        /// </summary>
        protected async override void OnFirstAppearing()
        {
            base.OnFirstAppearing();

            await InitializePage();

            FinishLoad();
        }

        /// <summary>
        /// Runs on every appearance. The menu hidden and the handlers attached here are restored
        /// and detached in OnDisappearing, so each pair stays balanced across visits.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            RootPage.Instance().HideSlideUpMenu();

            // Clears the comments list before the back navigation proceeds.
            NavigationBar.PreBackwardNavigationCommand = new Command(OnBackwardNavigation);

            FlowListViewComments.Refreshing += OnFlowListViewCommentsRefreshing;
            FlowListViewComments.OnFirstItemAppearing += OnFirstItemAppearing;
            FlowListViewComments.OnFirstItemDisappearing += OnFirstItemDisappearing;

            // Pull-to-refresh rebuilds the whole header and data through RefreshData.
            FlowListViewComments.RefreshCommand = new Command(async () => await RefreshData());

            // Sent with true here and with false in OnDisappearing.
            MessagingCenter.Instance.Send(Application.Current, "MESSAGING_CENTER_RESIZABLE_PAGE", true);
            // The view model's request touches the list, so it is marshalled to the main thread.
            MessagingCenter.Instance.Subscribe<ArticleDetailViewModel>(this, "GoToComments", (ArticleDetailViewModel sender) => Device.BeginInvokeOnMainThread(GoToComments));
            // The message carries the id of the comment to answer. The returned task is not
            // awaited, so the handler returns at once while the focus and scroll run.
            MessagingCenter.Instance.SubscribeOnThreadSafe<string>(this, "OPEN_KEYBOARD_TO_ANSWER_COMMENT", (commentId) => OpenKeyboardAndScrollToAnswerAsync(commentId).ConfigureAwait(false)); ;
        }

        /// <summary>
        /// Undoes OnAppearing in the same groups: list events, messages, then the slide-up menu.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            FlowListViewComments.Refreshing -= OnFlowListViewCommentsRefreshing;
            FlowListViewComments.OnFirstItemAppearing -= OnFirstItemAppearing;
            FlowListViewComments.OnFirstItemDisappearing -= OnFirstItemDisappearing;

            MessagingCenter.Unsubscribe<ArticleDetailViewModel>(this, "GoToComments");
            MessagingCenter.Instance.Send(Application.Current, "MESSAGING_CENTER_RESIZABLE_PAGE", false);
            MessagingCenter.Instance.UnsubscribeOnThreadSafe<string>(this, "OPEN_KEYBOARD_TO_ANSWER_COMMENT");

            RootPage.Instance().ShowSlideUpMenu();
        }

        /// <summary>
        /// Rebuilds the header. It removes children added by the previous build, reloads the view
        /// model, then adds body (corporate only), links and gallery in that order. Any removal
        /// index that is out of range raises an exception that is swallowed, and initialization
        /// continues.
        /// </summary>
        public async Task InitializePage()
        {
            if ((Header.Children != null))
            {
                try
                {
                    // Removes the extraRows children at indexes 8 to 8 + extraRows - 1, highest
                    // first.
                    if (extraRows != 0)
                    {
                        for (int i = extraRows - 1; i >= 0; i--)
                        {
                            // Rows added by CreateGridBody and the corporate CreateGridLinks sit
                            // from row 8 onward, so the removal index follows i. Removal walks
                            // backward, so each RemoveAt leaves the lower indices still to be
                            // used unshifted.
                            Header.Children.RemoveAt(8 + i);
                        }

                    }

                    // Index 10 + extraRows is removed before 9 + extraRows, so the first removal
                    // does not shift the second.
                    Header.Children.RemoveAt(10 + extraRows);
                    Header.Children.RemoveAt(9 + extraRows);
                }
                catch
                {
                    // ignored
                }
            }

            BindingContext.Init();

            // Until FinishLoad sets this again, first-item events are ignored while the data
            // reloads.
            this.loadHeaderFinished = false;

            // FinishLoad runs after InitializeAsync ends, even if it faulted, and awaiting the
            // continuation does not rethrow that fault. FinishLoad posts its UI change with
            // BeginInvokeOnMainThread, so the thread the continuation runs on does not matter.
            await BindingContext.InitializeAsync().ContinueWith(t => FinishLoad());

            // CreateGridBody must come first: it resets extraRows, and links and gallery place
            // their rows after the body rows using that count.
            if (BindingContext.ArticleItem.IsCorporateArticle)
            {
                CreateGridBody();
            }

            CreateGridLinks();
            CreateGridGallery();
        }

        /// <summary>
        /// When the first comment scrolls into view, the entry grid is shown, but only after the
        /// header has loaded and while the keyboard is closed.
        /// </summary>
        private void OnFirstItemAppearing(object sender, EventArgs e)
        {
            if (!keyboardOpened && loadHeaderFinished)
            {
                ShowTextCommentGrid();
            }
        }

        /// <summary>
        /// Mirror of OnFirstItemAppearing: hides the entry grid when the first comment scrolls out,
        /// under the same conditions.
        /// </summary>
        private void OnFirstItemDisappearing(object sender, EventArgs e)
        {
            if (!keyboardOpened && loadHeaderFinished)
            {
                HideTextCommentGrid();
            }
        }

        /// <summary>
        /// Hidden during pull-to-refresh; InitializePage then resets loadHeaderFinished until
        /// loading ends.
        /// </summary>
        private void OnFlowListViewCommentsRefreshing(object sender, EventArgs e)
        {
            HideTextCommentGrid();
        }

        protected override void OnKeyboardStatusChanged(KeyboardStatus keyboardStatus)
        {
            base.OnKeyboardStatusChanged(keyboardStatus);
            // Reset on every status change, so only Opening or Opened leaves it true.
            keyboardOpened = false;

            if (keyboardStatus == KeyboardStatus.Opened || keyboardStatus == KeyboardStatus.Opening)
            {
                keyboardOpened = true;
            }

            // Closing clears the answer target on every platform; on Android, Closed also clears
            // it. && binds tighter than ||, so the platform check only applies to Closed.
            if (keyboardStatus == KeyboardStatus.Closing || Device.RuntimePlatform == Device.Android && keyboardStatus == KeyboardStatus.Closed)
            {
                commentIdToAnswer = null;
            }
        }

        private void GoToComments(object sender, EventArgs e)
        {
            GoToComments();
        }

        /// <summary>
        /// Scrolls to the first comment, if the list has items, then shows the entry grid whatever
        /// the keyboard state.
        /// </summary>
        private void GoToComments()
        {
            if (FlowListViewComments.FlowItemsSource != null)
            {
                FlowListViewComments.FlowScrollTo(FlowListViewComments.FlowItemsSource.Cast<CommentItem>().FirstOrDefault(), ScrollToPosition.MakeVisible, false);
            }
            ShowTextCommentGrid();
        }

        /// <summary>
        /// Shows the refresh indicator while InitializePage rebuilds, and clears it once the
        /// rebuild returns.
        /// </summary>
        public async Task RefreshData()
        {
            FlowListViewComments.IsRefreshing = true;
            await InitializePage();
            FlowListViewComments.IsRefreshing = false;
        }

        /// <summary>
        /// Builds one Auto row per link in a grid and places it in Header. Each link cell has the
        /// label and a tap overlay in row 0 and an 80x1 black rule in row 1. With no links, an
        /// empty grid and a Header row are still added.
        /// </summary>
        private void CreateGridLinks()
        {
            try
            {
                double generalMargin = 24;
                Grid grid = new Grid();

                if (BindingContext?.ArticleItem?.Links != null)
                {
                    if (BindingContext?.ArticleItem?.Links.Count > 0)
                    {
                        grid.RowSpacing = 0;
                        grid.Margin = new Thickness(generalMargin, generalMargin, generalMargin, 8);

                        // One Auto RowDefinition instance is added for every link row; it has no
                        // per-row state.
                        RowDefinition rowContainerLink = new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) };

                        int i = 0;
                        foreach (ArticleLinks link in BindingContext.ArticleItem.Links)
                        {
                            grid.RowDefinitions.Add(rowContainerLink);

                            Grid gridLink = new Grid();
                            gridLink.RowSpacing = 0;
                            RowDefinition rowText = new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) };
                            gridLink.RowDefinitions.Add(rowText);
                            gridLink.RowDefinitions.Add(rowText);

                            // The label shows Title and falls back to MobileLink, while the tap
                            // parameter below prefers MobileLink and falls back to Title.
                            var label = new HtmlLabelContent
                            {
                                VerticalOptions = LayoutOptions.Center,
                                VerticalTextAlignment = TextAlignment.Center,
                                Style = Application.Current.Resources["ContentStyleInet"] as Style,
                                Color = Color.Black,
                                HorizontalOptions = LayoutOptions.StartAndExpand,
                                HorizontalTextAlignment = TextAlignment.Start,
                                Text = link.Title ?? link.MobileLink
                            };

                            gridLink.Children.Add(label, 0, 0);

                            Grid clickableArea = new Grid
                            {
                                VerticalOptions = LayoutOptions.FillAndExpand,
                                HorizontalOptions = LayoutOptions.FillAndExpand
                            };

                            TapGestureRecognizer tap = new TapGestureRecognizer()
                            {
                                Command = BindingContext.LinkSelectedCommand,
                                CommandParameter = link.MobileLink ?? link.Title
                            };
                            clickableArea.GestureRecognizers.Add(tap);

                            // The overlay is added after the label in the same cell, so it sits on
                            // top and catches taps over the whole text.
                            gridLink.Children.Add(clickableArea, 0, 0);

                            Grid line = new Grid
                            {
                                HorizontalOptions = LayoutOptions.Start,
                                VerticalOptions = LayoutOptions.Start,
                                BackgroundColor = Color.Black,
                                WidthRequest = 80,
                                HeightRequest = 1,
                                Margin = new Thickness(0, 8, 24, 0)
                            };

                            gridLink.Children.Add(line, 0, 1);

                            grid.Children.Add(gridLink, 0, i);

                            i++;
                        }
                    }
                }


                // One Header row is added per call, whether or not any links exist.
                RowDefinition rowDef2 = new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) };
                Header.RowDefinitions.Add(rowDef2);

                // Corporate links go below the body rows. With two body items, extraRows is 2, so
                // the links land in row 10 and extraRows becomes 3. Other articles use fixed row
                // 9.
                if (BindingContext.ArticleItem.IsCorporateArticle)
                {
                    Header.Children.Add(grid, 0, 8 + extraRows);
                    extraRows += 1;
                }
                else
                {
                    Header.Children.Add(grid, 0, 9);
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// Adds one Header row per CorporativeNewsBody entry, starting at row 7. Each row holds
        /// either an image grid with the HTML body beneath it, or the body alone. The loop runs
        /// only when ArticleItem.Images is non-null.
        /// </summary>
        private void CreateGridBody()
        {
            try
            {
                double generalMargin = 24;
                extraRows = 0;

                if (BindingContext?.ArticleItem?.Images != null)
                {
                    foreach (var bodyItem in BindingContext.ArticleItem.CorporativeNewsBody)
                    {
                        Grid gridImages = new Grid();

                        ColumnDefinition colsGridImages = new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) };
                        gridImages.Margin = new Thickness(generalMargin, 20);

                        colsGridImages.Width = new GridLength(1, GridUnitType.Star);

                        gridImages.ColumnDefinitions.Add(colsGridImages);

                        // The row is Auto when the item has more than one image, and a fixed 250
                        // otherwise.
                        RowDefinition rowsGridImages = new RowDefinition
                        {
                            Height = bodyItem.Images.Count > 1 ? new GridLength(1, GridUnitType.Auto) : new GridLength(250)
                        };

                        gridImages.RowDefinitions.Add(rowsGridImages);

                        var rowIndex = 0;
                        var colIndex = 0;

                        var isImages = false;

                        foreach (var artImage in bodyItem.Images)
                        {
                            isImages = true;

                            // Images wrap after two per row. For three images the cells are (0,0),
                            // (1,0), then (0,1), and the same RowDefinition instance is reused for
                            // each new row.
                            if (colIndex > 1)
                            {
                                gridImages.RowDefinitions.Add(rowsGridImages);
                                rowIndex += 1;
                                colIndex = 0;
                            }

                            Grid gridInner = new Grid();
                            // The cell's binding context is the cell itself, so HeightRequest
                            // follows Width and each image cell is square.
                            gridInner.BindingContext = gridInner;
                            gridInner.SetBinding(HeightRequestProperty, "Width");

                            var image = new CachedImage
                            {
                                Source = ImageSource.FromUri(new Uri(artImage.Url)),
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                Aspect = Aspect.AspectFill,
                                DownsampleWidth = 250,
                                DownsampleUseDipUnits = true
                            };
                            gridInner.Children.Add(image);

                            // The play icon is added only for videos.
                            if (artImage.IsVideo)
                            {
                                gridInner.Children.Add(new CachedImage
                                {
                                    Source = "ic_play_button.png",
                                    HeightRequest = 60,
                                    WidthRequest = 60,
                                    HorizontalOptions = LayoutOptions.Center,
                                    VerticalOptions = LayoutOptions.Center,
                                    Aspect = Aspect.AspectFit,
                                    IsVisible = artImage.IsVideo
                                });
                            }

                            // The tap passes both the body item and the tapped image, so the
                            // command knows which image within which block was chosen.
                            TapGestureRecognizer tap = new TapGestureRecognizer
                            {
                                Command = BindingContext.ImageBodyTappedCommand,
                                CommandParameter = new ArticleBodyWithImageSelected() { ArticleBody = bodyItem, ArticleImageSelected = artImage }
                            };
                            gridInner.GestureRecognizers.Add(tap);

                            gridImages.Children.Add(gridInner, colIndex, rowIndex);
                            colIndex++;
                        }

                        View vista;

                        if (bodyItem.IsBodyHtmlComplex)
                        {
                            // si el cuerpo es complejo pasamos a usar un webview
                            vista = new HtmlWebView
                            {
                                Margin = isImages ? new Thickness(-8, 20, -8, -8) : new Thickness(20, 0),
                                CssStyle = BindingContext.CssStyle,
                                IsHtml = true,
                                RecalculateHeightInIOS = true,
                                FontFamily = Application.Current.Resources["FontFamilyName"] as OnPlatform<string>,
                                FontSize = Device.RuntimePlatform == Device.Android ? 14 : 16,
                                HorizontalTextAlignment = TextAlignment.Start,
                                Color = Color.Gray,
                                HeightRequest = 1,
                                Content = bodyItem.Body,
                            };
                        }
                        else
                        {
                            // With images, the view sits inside gridImages below the pictures, so
                            // its margin only adds top spacing. Without images, it goes straight
                            // into Header with the 24 side margin.
                            vista = new HtmlLabelContent
                            {
                                Margin = isImages ? new Thickness(0, 20, 0, 0) : new Thickness(generalMargin, 0),
                                Color = Color.Gray,
                                FontFamily = Application.Current.Resources["FontFamilyName"] as OnPlatform<string>,
                                FontSize = 14,
                                HorizontalTextAlignment = TextAlignment.Start,
                                Text = bodyItem.Body,
                                TextColor = Color.Transparent,
                                LineSpacing = 1.2f,
                                HtmlOptionsAndroid = HtmlOptionsForAndroidType.ModeLegacy,

                            };
                        }


                        RowDefinition rowForHTML = new RowDefinition
                        {
                            Height = new GridLength(1, GridUnitType.Auto)
                        };
                        Header.RowDefinitions.Add(rowForHTML);

                        // AddVertical puts the body in a new row under the images. A null Body
                        // leaves the block as images only. Both branches take row 7 + extraRows
                        // and then increment it, so blocks fill rows 7, 8, and so on in order.
                        if (isImages)
                        {
                            if (bodyItem.Body != null)
                            {
                                gridImages.Children.AddVertical(vista);
                            }

                            Header.Children.Add(gridImages, 0, 7 + extraRows);
                            extraRows += 1;
                        }
                        else
                        {
                            Header.Children.Add(vista, 0, 7 + extraRows);
                            extraRows += 1;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// Builds a two-column gallery of the article images. Each row's height is half the Header
        /// width minus 24; for a width of 360 that is 180 - 24 = 156. Each image is placed with a
        /// play icon whose visibility follows IsVideo.
        /// </summary>
        private void CreateGridGallery()
        {
            try
            {
                double generalMargin = 24;

                Grid gridImagesGallery = new Grid { Margin = new Thickness(generalMargin, 40, generalMargin, 32) };

                ColumnDefinition colsGridImagesGallery = new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) };
                gridImagesGallery.ColumnDefinitions.Add(colsGridImagesGallery);
                gridImagesGallery.ColumnDefinitions.Add(colsGridImagesGallery);

                RowDefinition rowsGridImagesGallery = new RowDefinition();
                // Header.Width is used when Header exists; otherwise the screen width.
                var pxContent = ((Header != null ? Header.Width : Globals.ScreenWidth) / 2) - generalMargin;
                rowsGridImagesGallery.Height = new GridLength(pxContent, GridUnitType.Absolute);
                gridImagesGallery.RowDefinitions.Add(rowsGridImagesGallery);

                int rowIndex = 0;
                int colIndex = 0;

                if (BindingContext?.ArticleItem?.Images != null)
                {
                    foreach (ArticleImageItem artImageHeader in BindingContext.ArticleItem.Images)
                    {
                        // Wraps after two columns, like the body image grid; every row reuses the
                        // same absolute-height definition.
                        if (colIndex > 1)
                        {
                            gridImagesGallery.RowDefinitions.Add(rowsGridImagesGallery);
                            rowIndex += 1;
                            colIndex = 0;
                        }

                        Grid gridInner = new Grid();
                        gridInner.BindingContext = gridInner;
                        gridInner.SetBinding(HeightRequestProperty, "Width");

                        var image = new CachedImage
                        {
                            Source = ImageSource.FromUri(new Uri(artImageHeader.Url)),
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Aspect = Aspect.AspectFill,
                            DownsampleWidth = Header.Width,
                            DownsampleUseDipUnits = true
                        };
                        gridInner.Children.Add(image);

                        // Unlike the body grid, the play icon is always added and only its
                        // visibility depends on IsVideo.
                        gridInner.Children.Add(new CachedImage
                        {
                            Source = "ic_play_button.png",
                            HeightRequest = 60,
                            WidthRequest = 60,
                            HorizontalOptions = LayoutOptions.Center,
                            VerticalOptions = LayoutOptions.Center,
                            Aspect = Aspect.AspectFit,
                            IsVisible = artImageHeader.IsVideo
                        });

                        // The tapped image item itself is passed to ImageTappedCommand.
                        TapGestureRecognizer tap = new TapGestureRecognizer
                        {
                            Command = BindingContext.ImageTappedCommand,
                            CommandParameter = artImageHeader
                        };
                        gridInner.GestureRecognizers.Add(tap);

                        gridImagesGallery.Children.Add(gridInner, colIndex, rowIndex);
                        colIndex++;
                    }
                }

                RowDefinition rowDef = new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) };
                Header.RowDefinitions.Add(rowDef);

                // Corporate galleries go below the links. With two body items plus links,
                // extraRows is 3, so the gallery lands in row 12 and extraRows becomes 4. Other
                // articles use fixed row 10.
                if (BindingContext.ArticleItem.IsCorporateArticle)
                {
                    Header.Children.Add(gridImagesGallery, 0, 9 + extraRows);
                    extraRows += 1;
                }
                else
                {
                    Header.Children.Add(gridImagesGallery, 0, 10);
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// Visible only when an article is loaded and its Comments flag is true; otherwise the call
        /// hides the grid.
        /// </summary>
        private void ShowTextCommentGrid()
        {
            var isVisible = false;
            if (BindingContext?.ArticleItem != null && BindingContext.ArticleItem.Comments)
            {
                isVisible = true;
            }
            TextCommentGrid.IsVisible = isVisible;
        }



        private void HideTextCommentGrid()
        {
            TextCommentGrid.IsVisible = false;
        }

        /// <summary>
        /// Marks the header as loaded. The entry grid is shown only when the article has an Images
        /// list that is empty and the header fits on screen with 50 to spare. For example, a screen
        /// of 800 with a status bar of 24 leaves 776, and a header of 600 gives 650 &lt; 776, so it
        /// shows. A null Images list shows nothing here.
        /// </summary>
        private void FinishLoad()
        {
            this.loadHeaderFinished = true;
            if (BindingContext?.ArticleItem?.Images != null)
            {
                if (BindingContext?.ArticleItem?.Images.Count <= 0 && (FlowListViewComments.Header as View).Height + 50 < Globals.ScreenHeight - Globals.StatusBarHeight) //menos 50 por los campos de texto para escribir comentarios
                {
                    //mostramos el boton de escribir comentario si no hay imagenes
                    Device.BeginInvokeOnMainThread(() => ShowTextCommentGrid());
                }
            }
        }

        /// <summary>
        /// Hides the list and drops its items before the page leaves.
        /// </summary>
        private void OnBackwardNavigation()
        {
            FlowListViewComments.IsVisible = false;
            FlowListViewComments.FlowItemsSource = null;
        }

        /// <summary>
        /// Event handler for the send action. commentIdToAnswer picks a new comment or an answer;
        /// if the view model returns the added row, the list scrolls to it with animation.
        /// </summary>
        private async void SendCommentOrAnswer(object sender, EventArgs e)
        {
            ICommentRow commentAdded = null;
            if (string.IsNullOrEmpty(commentIdToAnswer))
            {
                commentAdded = await BindingContext?.SendCommentAsync();
            }
            else
            {
                commentAdded = await BindingContext.SendAnswerAsync(commentIdToAnswer);
            }

            if (commentAdded != null)
            {
                FlowListViewComments.FlowScrollTo(commentAdded, ScrollToPosition.End, true);
            }
        }

        /// <summary>
        /// Focuses the editor if needed, with a 50 ms wait first on Android. It then records the
        /// answer target, looks up the parent of the given comment, and after 350 ms scrolls that
        /// parent into view.
        /// </summary>
        private async Task OpenKeyboardAndScrollToAnswerAsync(string commentId)
        {
            if (!ExpandableEditor.IsFocused)
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    await Task.Delay(50);
                }

                ExpandableEditor.Focus();
            }

            // Set after the focus request. Opening the keyboard does not clear it; only Closing,
            // or Closed on Android, does.
            commentIdToAnswer = commentId;

            var comment = BindingContext?.Comments?.GetParentComment(commentId);
            await Task.Delay(350);
            FlowListViewComments.FlowScrollTo(comment, ScrollToPosition.MakeVisible, true);
        }
    }
}
