/*
 * Shows an article section in a Xamarin.Forms grid and builds a tappable thumbnail gallery from
 * its media items. The gallery is built either when a section with a blank description is bound,
 * or when HtmlContent raises its finish event. Each thumbnail's tap runs the internal
 * TappedCommand, which passes a selection holding the item and the whole list on to the bound
 * MediaTappedCommand.
 */
using System;
using System.Windows.Input;
using Brarovo.Solrivik.Model;
using FFImageLoading.Forms;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SAArticleSectionView : Grid
    {
        public static readonly BindableProperty SAArticleSectionProperty =
            BindableProperty.Create(nameof(SAArticleSection), typeof(SAArticleSectionItem), typeof(SAArticleSectionView), default(SAArticleSectionItem), BindingMode.OneWay, null, (bindableObject, oldValue, newValue) =>
            {
                // With a non-blank description the gallery is not built here. The build waits for
                // HtmlContent's finish event, wired in the constructor.
                if (newValue is SAArticleSectionItem saArticleSectionItem && string.IsNullOrWhiteSpace(saArticleSectionItem.Description))
                {
                    ((SAArticleSectionView)bindableObject).CreateImageGallery();
                }
            });

        public static readonly BindableProperty MediaTappedCommandProperty =
            BindableProperty.Create(
                propertyName: nameof(MediaTappedCommand),
                returnType: typeof(ICommand),
                declaringType: typeof(SAArticleSectionView),
                defaultValue: default(ICommand),
                defaultBindingMode: BindingMode.OneWay);

        public SAArticleSectionItem SAArticleSection
        {
            get => (SAArticleSectionItem)GetValue(SAArticleSectionProperty);
            set => SetValue(SAArticleSectionProperty, value);
        }

        public ICommand MediaTappedCommand
        {
            get => (ICommand)GetValue(MediaTappedCommandProperty);
            set => SetValue(MediaTappedCommandProperty, value);
        }

        public ICommand TappedCommand { get; }

        public SAArticleSectionView()
        {
            InitializeComponent();
            // Created before any gallery build, because every thumbnail's tap recognizer holds
            // this command.
            TappedCommand = new Command<SAMediaItemSectionSelection>(TappedCommandHandler);
            HtmlContent.OnHtmlCreationFinished += HtmlContent_OnHtmlCreationFinished;
        }

        void HtmlContent_OnHtmlCreationFinished(object sender, EventArgs e)
        {
            CreateImageGallery();
        }

        private void CreateImageGallery()
        {
            // The gallery can be built more than once, from the property change and from the HTML
            // event. Clearing rows, columns and children first stops thumbnails from stacking up.
            Gallery.RowDefinitions.Clear();
            Gallery.ColumnDefinitions.Clear();
            Gallery.Children.Clear();

            if (SAArticleSection?.GalleryMediaItems == null || !SAArticleSection.GalleryMediaItems.Any())
            {
                return;
            }

            Gallery.Margin = new Thickness(0, 0, 0, 30);

            var colDef = new ColumnDefinition();
            colDef.Width = new GridLength(1 , GridUnitType.Star);

            var rowDef = new RowDefinition();


            // More than one item gives two equal star columns and auto-height rows. A single item
            // gives one column with a fixed 230-unit row. For example, three items land at (column
            // 0, row 0), (1, 0) and (0, 1).
            if(SAArticleSection.GalleryMediaItems.ToList().Count > 1)
            {
                Gallery.ColumnDefinitions.Add(colDef);
                Gallery.ColumnDefinitions.Add(colDef);

                rowDef.Height = new GridLength(1, GridUnitType.Auto);
            }
            else
            {
                Gallery.ColumnDefinitions.Add(colDef);

                rowDef.Height = new GridLength(230);
            }


            Gallery.RowDefinitions.Add(rowDef);

            var rowCount = 0;
            var colCount = 0;

            foreach (var image in SAArticleSection.GalleryMediaItems.ToList())
            {
                // Wraps to a new row once two columns are filled. With a single item the loop runs
                // once and never wraps.
                if ( colCount > 1 )
                {
                    Gallery.RowDefinitions.Add(rowDef);
                    rowCount++;
                    colCount = 0;
                }

                var grid = new Grid();
                // The tile is its own binding context, so Binding("Width") reads the tile's own
                // width. Its height request then follows its width, which makes the tile square.
                grid.BindingContext = grid;

                grid.SetBinding(VisualElement.HeightRequestProperty, new Binding("Width"));

                // new Uri throws if ImageUrl is not a valid absolute URI, which ends the build
                // partway through. Images are downsampled to 250 device-independent units wide.
                var cachedImage = new CachedImage
                {
                    Source = ImageSource.FromUri(new Uri(image.ImageUrl)),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Aspect = Aspect.AspectFill,
                    DownsampleWidth = 250,
                    DownsampleUseDipUnits = true
                };

                grid.Children.Add(cachedImage);

                if(image.IsVideo)
                {
                    // Overlays a centred 60×60 play icon on the thumbnail of video items.
                    grid.Children.Add(new CachedImage()
                    {
                            Source = "ic_play_button.png",
                            HeightRequest = 60,
                            WidthRequest = 60,
                            HorizontalOptions = LayoutOptions.Center,
                            VerticalOptions = LayoutOptions.Center,
                            Aspect = Aspect.AspectFit,
                            IsVisible = image.IsVideo
                    });
                }

                var tapGestureRecognizer = new TapGestureRecognizer
                {
                    Command = TappedCommand,
                    CommandParameter = new SAMediaItemSectionSelection(image, SAArticleSection.GalleryMediaItems)
                };

                grid.GestureRecognizers.Add(tapGestureRecognizer);

                Gallery.Children.Add(grid, colCount, rowCount);

                colCount++;
            }
        }

        void TappedCommandHandler(SAMediaItemSectionSelection saMediaItemSelection)
        {
            // Calls MediaTappedCommand without a null check, so a consumer must bind it before any
            // thumbnail is tapped.
            MediaTappedCommand.Execute(saMediaItemSelection);
        }
    }
}
