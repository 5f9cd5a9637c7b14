// `swipe left|right <text|x:Name|kind#n>`: a finger slid sideways over the row showing that view, as the Android head's
// SwipeGestureGridRenderer reports it: Comun SwipeGestureGrid.OnSwipeLeft/OnSwipeRight on the nearest swipe grid
// around the view (InStories notifications show their delete button on a left swipe). Written by ISJ2 for I9.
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
            if (args.Item1 != "left" && args.Item1 != "right")
            {
                return "usage: swipe left|right <text|name|kind#n>";
            }
            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            var root = (Page)popup ?? shownPages.LastOrDefault();
            Element found = root == null ? null : Screen.Find(root, popup == null ? shownPages : null, args.Item2);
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
    }
}
