/*
 * Displays one article section and builds its media gallery as a grid of tappable square
 * thumbnails. The gallery is built when a section with a blank description is bound, or when the
 * HtmlContent element raises OnHtmlCreationFinished. Each tile's tap goes through the internal
 * TappedCommand, which hands the selection to the bindable MediaTappedCommand set by the host.
 */
using FFImageLoading.Forms;
using Brarovo.Solrivik.Model;
using System;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LocalsArticleSectionView : Grid
    {
        #region Bindable Properties

        public static readonly BindableProperty LocalsArticleSectionProperty =
            BindableProperty.Create("LocalsArticleSection", typeof(LocalsArticleSectionItem), typeof(LocalsArticleSectionView), default(LocalsArticleSectionItem), BindingMode.OneWay, null,
                new BindableProperty.BindingPropertyChangedDelegate((bindableObject, oldValue, newValue) =>
                {
                    var localsArticleSection = newValue as LocalsArticleSectionItem;
                    // A section with a description waits for the HtmlContent finished event before
                    // building the gallery. A section without one is built at once. A null new
                    // value triggers no rebuild.
                    if (localsArticleSection != null && String.IsNullOrWhiteSpace(localsArticleSection.Description))
                    {
                        (bindableObject as LocalsArticleSectionView).CreateImageGallery();
                    }
                }));

        public LocalsArticleSectionItem LocalsArticleSection
        {
            get { return (LocalsArticleSectionItem)GetValue(LocalsArticleSectionProperty); }
            set { SetValue(LocalsArticleSectionProperty, value); }
        }

        public static readonly BindableProperty MediaTappedCommandProperty =
            BindableProperty.Create("MediaTappedCommand", typeof(ICommand), typeof(LocalsArticleSectionView), default(ICommand), BindingMode.OneWay);

        public ICommand MediaTappedCommand
        {
            get { return (ICommand)GetValue(MediaTappedCommandProperty); }
            set { SetValue(MediaTappedCommandProperty, value); }
        }

        public ICommand TappedCommand { get; }
        #endregion

        #region Constructor
        public LocalsArticleSectionView()
        {
            InitializeComponent();

            // Created once, so every tile built later shares this same command instance.
            TappedCommand = new Command<LocalsMediaItemSectionSelection>(TappedCommandHandler);
            HtmlContent.OnHtmlCreationFinished += HtmlContent_OnHtmlCreationFinished;
        }

        #endregion

        #region Methods

        private void HtmlContent_OnHtmlCreationFinished(object sender, EventArgs e)
        {
            CreateImageGallery();
        }

        /// <summary>
        /// Clears rows, columns and children first, so a second call (for example, after the
        /// property change and then the HTML event) replaces the tiles instead of adding to them.
        /// </summary>
        private void CreateImageGallery()
        {
            Gallery.RowDefinitions.Clear();
            Gallery.ColumnDefinitions.Clear();
            Gallery.Children.Clear();

            if (LocalsArticleSection?.GalleryMediaItems == null || !LocalsArticleSection.GalleryMediaItems.Any())
            {
                return;
            }

            Gallery.Margin = new Thickness(0, 0, 0, 30);
            var columnDefinition = new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) };
            var rowDefinition = new RowDefinition();

            // With two or more items, two equal star columns are used and rows size to their
            // content. A single item fills one full-width column in a row fixed at 230.
            if (LocalsArticleSection.GalleryMediaItems.ToList().Count > 1)
            {
                Gallery.ColumnDefinitions.Add(columnDefinition);
                Gallery.ColumnDefinitions.Add(columnDefinition);
                rowDefinition.Height = new GridLength(1, GridUnitType.Auto);
            }
            else
            {
                Gallery.ColumnDefinitions.Add(columnDefinition);
                rowDefinition.Height = 230;
            }

            Gallery.RowDefinitions.Add(rowDefinition);

            var lastRow = 0;
            var indexColumn = 0;
            foreach (var localsMediaItem in LocalsArticleSection.GalleryMediaItems.ToList())
            {
                // Tiles fill two columns left to right before starting a new row. For example,
                // five items land at (0,0), (1,0), (0,1), (1,1) and (0,2), which gives three rows.
                if (indexColumn > 1)
                {
                    // The same RowDefinition instance is added for every extra row, so all rows
                    // share the height chosen above.
                    Gallery.RowDefinitions.Add(rowDefinition);
                    lastRow++;
                    indexColumn = 0;
                }

                var child = new Grid();
                // Binding the tile to itself ties its HeightRequest to its own Width, which keeps
                // each tile square once the layout sets its width.
                child.BindingContext = child;
                child.SetBinding(HeightRequestProperty, "Width");

                // new Uri needs ImageUrl to be an absolute URI; a relative or null value throws
                // here. Images are downsampled to 250 device-independent units wide.
                var imgPortada = new CachedImage
                {
                    Source = ImageSource.FromUri(new Uri(localsMediaItem.ImageUrl)),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Aspect = Aspect.AspectFill,
                    DownsampleWidth = 250,
                    DownsampleUseDipUnits = true
                };

                child.Children.Add(imgPortada);

                if (localsMediaItem.IsVideo)
                {
                    // Added after the thumbnail, so the play icon draws centred on top of it.
                    child.Children.Add(new CachedImage
                    {
                        Source = "ic_play_button.png",
                        HeightRequest = 60,
                        WidthRequest = 60,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        Aspect = Aspect.AspectFit,
                        IsVisible = localsMediaItem.IsVideo
                    });
                }

                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Command = TappedCommand;
                // Each tile carries its own item together with the full gallery list.
                tapGestureRecognizer.CommandParameter = new LocalsMediaItemSectionSelection(localsMediaItem, LocalsArticleSection.GalleryMediaItems);

                child.GestureRecognizers.Add(tapGestureRecognizer);
                Gallery.Children.Add(child, indexColumn, lastRow);

                indexColumn++;
            }
        }

        private void TappedCommandHandler(LocalsMediaItemSectionSelection localsMediaItemSelection)
        {
            // Passes the selection on unchanged to the command the host bound.
            MediaTappedCommand.Execute(localsMediaItemSelection);
        }

        #endregion
    }
}
