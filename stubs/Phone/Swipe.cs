// `swipe left|right <text|x:Name|kind#n>`: a finger slid sideways over the row showing that view, as the Android head's
// SwipeGestureGridRenderer reports it: Comun SwipeGestureGrid.OnSwipeLeft/OnSwipeRight on the nearest swipe grid
// around the view (InStories notifications show their delete button on a left swipe). Written by ISJ2 for I9.
// `swipe down <text|x:Name|kind#n>`: the list pulled down to refresh, as the Android head's refresh layouts report it:
// the nearest ListView (IsPullToRefreshEnabled: BeginRefresh), Forms RefreshView (while enabled: IsRefreshing set, which
// runs its Command) or Comun PullToRefreshLayout around the view (while enabled: IsRefreshing set, RefreshCommand run).
using System;
using System.Linq;
using Brarovo.Solrivik.Comun.Controls;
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
            while (found != null && !(found is SwipeGestureGrid))
            {
                found = found.Parent;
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
