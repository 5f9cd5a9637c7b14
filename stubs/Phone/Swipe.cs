// `swipe left|right <text|x:Name|kind#n>`: a finger slid sideways over the row showing that view, as the Android head's
// SwipeGestureGridRenderer reports it: Comun SwipeGestureGrid.OnSwipeLeft/OnSwipeRight on the nearest swipe grid
// around the view (InStories notifications show their delete button on a left swipe). On a
// carousel around the view it pages as Android's pagers do: left to the next item, right to the previous one
// (CarouselView.FormsPlugin's CarouselViewControl, Forms' CarouselView), or a view's SwipeGestureRecognizers of that
// direction get it (PanCardView's CarouselCardsView and CoverFlowView: SendSwiped).
// `swipe down <text|x:Name|kind#n>`: the list pulled down to refresh, as the Android head's refresh layouts report it:
// the nearest ListView (IsPullToRefreshEnabled: BeginRefresh), Forms RefreshView (while enabled: IsRefreshing set, which
// runs its Command) or Comun PullToRefreshLayout around the view (while enabled: IsRefreshing set, RefreshCommand run).
using System;
using System.Linq;
using Brarovo.Solrivik.Comun.Controls;
using PluginCarousel = CarouselView.FormsPlugin.Abstractions.CarouselViewControl;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Solrivik.Phone
{
    public sealed partial class Phone
    {
        string Swipe(string rest)
        {
            var args = Screen.SplitFirst(rest);
            if (args.Item1 != "left" && args.Item1 != "right" && args.Item1 != "down")
            {
                return "usage: swipe left|right|down <text|name|kind#n>";
            }
            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            var root = (Page)popup ?? shownPages.LastOrDefault();
            Element found = root == null ? null : Screen.Find(root, popup == null ? shownPages : null, args.Item2);
            if (args.Item1 == "down")
            {
                return Refresh(found, args.Item2);
            }
            var direction = args.Item1 == "left" ? SwipeDirection.Left : SwipeDirection.Right;
            while (found != null && !(found is SwipeGestureGrid) && !(found is PluginCarousel) && !(found is Xamarin.Forms.CarouselView)
                && !(found is View swiped && swiped.GestureRecognizers.OfType<SwipeGestureRecognizer>().Any(r => r.Direction.HasFlag(direction))))
            {
                found = found.Parent;
            }
            if (found is PluginCarousel control)
            {
                // The plugin's pager: the next (left) or previous (right) page, while swiping is enabled.
                int page = control.Position + (direction == SwipeDirection.Left ? 1 : -1);
                if (control.IsSwipeEnabled && page >= 0 && page < (control.ItemsSource?.Cast<object>().Count() ?? 0))
                {
                    control.Position = page;
                }
                return "swiped " + args.Item1 + " " + args.Item2;
            }
            if (found is Xamarin.Forms.CarouselView carousel)
            {
                // Forms' carousel: the next or previous item (round the ends when it loops), while swiping is enabled.
                int count = carousel.ItemsSource?.Cast<object>().Count() ?? 0;
                int item = carousel.Position + (direction == SwipeDirection.Left ? 1 : -1);
                item = carousel.Loop && count > 0 ? (item + count) % count : item;
                if (carousel.IsSwipeEnabled && item >= 0 && item < count)
                {
                    ((IElementController)carousel).SetValueFromRenderer(Xamarin.Forms.CarouselView.PositionProperty, item);
                }
                return "swiped " + args.Item1 + " " + args.Item2;
            }
            if (found is View view && !(found is SwipeGestureGrid))
            {
                // A view's swipe recognizers (PanCardView's cards: the next card on a left swipe).
                foreach (var recognizer in view.GestureRecognizers.OfType<SwipeGestureRecognizer>().Where(r => r.Direction.HasFlag(direction)).ToList())
                {
                    recognizer.SendSwiped(view, direction);
                }
                return "swiped " + args.Item1 + " " + args.Item2;
            }
            if (!(found is SwipeGestureGrid grid))
            {
                return "nothing to swipe: " + args.Item2;
            }
            if (args.Item1 == "left")
            {
                grid.OnSwipeLeft(EventArgs.Empty);
            }
            else
            {
                grid.OnSwipeRight(EventArgs.Empty);
            }
            return "swiped " + args.Item1 + " " + args.Item2;
        }

        static string Refresh(Element found, string what)
        {
            for (; found != null; found = found.Parent)
            {
                if (found is ListView list && list.IsPullToRefreshEnabled)
                {
                    list.BeginRefresh();
                    return "pulled down to refresh " + what;
                }
                if (found is RefreshView refresh && refresh.IsEnabled)
                {
                    ((IElementController)refresh).SetValueFromRenderer(RefreshView.IsRefreshingProperty, true);
                    return "pulled down to refresh " + what;
                }
                if (found is PullToRefreshLayout layout && layout.IsPullToRefreshEnabled)
                {
                    layout.IsRefreshing = true;
                    layout.RefreshCommand?.Execute(null);
                    return "pulled down to refresh " + what;
                }
            }
            return "nothing to refresh: " + what;
        }
    }
}
