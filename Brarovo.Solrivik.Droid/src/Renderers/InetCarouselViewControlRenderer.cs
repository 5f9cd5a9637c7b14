/*
 * Extends the carousel renderer so that moving to a set distance from the end executes
 * PositionToLoadMoreItemsReachedCommand, the hook for loading more items. The threshold is count
 * minus PositionOffsetToLoadMoreItems minus 1: with 20 items and an offset of 3, reaching position
 * 16 runs the command if CanExecute allows. An offset of at least the item count gives a negative
 * threshold, and the command never runs.
 */
using Android.Content;
using CarouselView.FormsPlugin.Abstractions;
using CarouselView.FormsPlugin.Android;
using Brarovo.Solrivik.Comun.Controls;
using System.ComponentModel;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Droid.Renderers
{
    public class InetCarouselViewControlRenderer : CarouselViewControlRenderer
    {
        public InetCarouselViewControlRenderer(Context context) : base(context) { }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Reacts only to Position changes while the items source is non-empty.
            if (e != null && !string.IsNullOrEmpty(e.PropertyName) && e.PropertyName == nameof(Element.Position) && Element != null && Element.ItemsSource != null && Element.ItemsSource.GetCount() > 0)
            {
                var inetCarouselViewControl = Element as InetCarouselViewControl;

                var itemsSourceCount = Element.ItemsSource.GetCount();
                var positionToLoadMoreItemsReached = itemsSourceCount - inetCarouselViewControl.PositionOffsetToLoadMoreItems - 1;

                // Fires only on an exact match, so skipping over the threshold position does not
                // run the command.
                bool positionToLoadMoreItemsIsReached =
                    positionToLoadMoreItemsReached >= 0 && positionToLoadMoreItemsReached <= itemsSourceCount - 1
                    && Element.Position == positionToLoadMoreItemsReached && inetCarouselViewControl.PositionToLoadMoreItemsReachedCommand != null
                    && inetCarouselViewControl.PositionToLoadMoreItemsReachedCommand.CanExecute(null);

                if (positionToLoadMoreItemsIsReached)
                {
                    inetCarouselViewControl.PositionToLoadMoreItemsReachedCommand.Execute(null);
                }
            }
        }
    }
}
