/*
 * A flow list view for a fashion detail screen that swaps its single header among three templates
 * when the detail type changes, and hands its animated scroll routine to the bound view model.
 * When the news header grid's binding changes, a gallery of the news item's images is placed in
 * row 7, replacing any gallery added before. Tapping the comments link scrolls to the first list
 * item and then raises an event for the host page.
 */
using System;
using System.Linq;
using System.Windows.Input;
using DLToolkit.Forms.Controls;
using Xamarin.Forms;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.ViewModels;
using Brarovo.Solrivik.Model;

namespace Brarovo.Solrivik.ContentViews
{
    public partial class FashionDetailFlowListView : ArticleDetailFlowListView
    {
        /// <summary>
        /// Tags the inserted gallery so RemoveCurrentGallery can find and remove it before a new
        /// one is added.
        /// </summary>
        const string GALLERY_VIEW_ID = "GalleryViewIdentifier";
        public static readonly BindableProperty FashionDetailTypeProperty =
            BindableProperty.Create(nameof(FashionDetailType), typeof(FashionDetailType?), typeof(FashionDetailFlowListView), null, propertyChanged: OnFashionDetailTypeChanged);
        
        public FashionDetailType? FashionDetailType
        {
            get { return (FashionDetailType?)GetValue(FashionDetailTypeProperty); }
            set { SetValue(FashionDetailTypeProperty, value); }
        }

        public event EventHandler OnGoToCommentsTapped;

        //INFO: Needed to be able to support various header templates.
        //This is because Xamarin only supports one header in a FlowListView.
        static void OnFashionDetailTypeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var fashionDetailFlowListView = bindable as FashionDetailFlowListView;
            // A null value fails the pattern match, so clearing the property leaves the current
            // header in place.
            if (fashionDetailFlowListView != null && newValue is FashionDetailType detailType)
                fashionDetailFlowListView.CreateHeader(detailType);
        }

        public FashionDetailFlowListView()
        {
            InitializeComponent();
        }

        void CreateHeader(FashionDetailType detailType)
        {
            ControlTemplate headerTemplate = null;
            switch (detailType)
            {
                case Model.FashionDetailType.Trend:
                    headerTemplate = (ControlTemplate)Resources["FashionDetailHashtagHeaderTemplate"];
                    break;
                case Model.FashionDetailType.News:
                    headerTemplate = (ControlTemplate)Resources["FashionDetailNewsHeaderTemplate"];
                    break;
                default:
                    headerTemplate = (ControlTemplate)Resources["FashionDetailDefaultHeaderTemplate"];
                    break;
            }
            // Trend gets the hashtag template, News the news template and any other value the
            // default; CreateContent builds a new view, so the previous header is replaced rather
            // than reused.
            Header = headerTemplate?.CreateContent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Needed to keep the ScrollTo functionality on the ViewModel
            if (BindingContext is FashionDetailViewModel fashionDetailViewModel)
            {
                // Assigning replaces any earlier delegate, so the most recently bound list does
                // the view model's scrolling.
                fashionDetailViewModel.ScrollToItem = ScrollTo;
            }
        }

        /// <summary>
        /// Acts only when the sender is a grid bound to the view model and its detail item is a
        /// news item; otherwise nothing is added.
        /// </summary>
        private void OnNewsHeaderBindingChanged(object sender, EventArgs e)
        {
            if (sender is Grid grid 
                && grid.BindingContext is FashionDetailViewModel vm 
                && vm.DetailItem is FashionNewsItem fashionNewsItem)
            {
                AddGalleryToGrid(grid, fashionNewsItem, vm.OpenImageCommand);
            }
        }

        void GoToComments(object sender, EventArgs e)
        {
            // Jumps without animation to the first item, then raises the event; with no source it
            // only raises the event.
            if (FlowItemsSource != null)
                FlowScrollTo(FlowItemsSource.Cast<object>().FirstOrDefault(), ScrollToPosition.MakeVisible, false);

            OnGoToCommentsTapped?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Scrolls to the item after the given one, so the given item lands before it. For items
        /// [A, B, C], ScrollTo(B, End) scrolls to C at End; ScrollTo(C, End) finds no next item, so
        /// it scrolls to C at Start. An item not in the list has index -1, so the first item is
        /// used.
        /// </summary>
        void ScrollTo(object item, ScrollToPosition position)
        {
            var currentPosition = position;

            var collection = FlowItemsSource.Cast<object>().ToList();
            var itemIndex = collection.IndexOf(item);
            var nextItem = collection.ElementAtOrDefault(itemIndex + 1);

            if (nextItem == null)
            {
                nextItem = item;
                currentPosition = ScrollToPosition.Start;
            }

            FlowScrollTo(nextItem, currentPosition, true);
        }

        void AddGalleryToGrid(Grid grid, FashionNewsItem fashionNewsItem, ICommand tapCommand)
        {
            RemoveCurrentGallery(grid); // We want just one gallery element.

            // Sized from the grid's current width, with the item's images and the tap command for
            // opening an image.
            var galleryView = new GalleryView(grid.Width, fashionNewsItem?.FashionImageItems, tapCommand) { ClassId = GALLERY_VIEW_ID };

            const int GRID_ROW_POSITION_OF_THE_IMAGE = 7;
            Grid.SetRow(galleryView, GRID_ROW_POSITION_OF_THE_IMAGE);

            grid.Children.Add(galleryView);
        }

        void RemoveCurrentGallery(Grid grid)
        {
            var galleryView = grid.Children.FirstOrDefault(c => c.ClassId == GALLERY_VIEW_ID);
            if (galleryView != null)
                grid.Children.Remove(galleryView);
        }
    }
}
