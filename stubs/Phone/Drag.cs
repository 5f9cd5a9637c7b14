// `drag <tile> <tile>`: a menu tile held and dropped on another, as the Android head's MenuUserInteractionDetectorRenderer
// reports it: the held tile (not a root one) starts the drag (IsDragging, "DragStarted" with its place on the screen),
// the tile under the finger takes the drop ("DragFinished" with the dragged id as Item1 and its own id as Item2), then
// every tile hears the drag end (IsDragging off, an empty "DragFinished").
using System.Linq;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.ContentViews;
using Xamarin.Forms;

namespace Solrivik.Phone
{
    public sealed partial class Phone
    {
        string Drag(string rest)
        {
            var args = Screen.SplitFirst(rest);
            var root = shownPages.LastOrDefault();
            var dragged = root == null ? null : TileOf(Screen.Find(root, shownPages, args.Item1));
            var target = root == null ? null : TileOf(Screen.Find(root, shownPages, args.Item2));
            if (dragged == null || target == null)
            {
                return "usage: drag <tile> <tile> (menu tiles on the screen)";
            }
            if (dragged.IsRoot || dragged.MenuItemId == 0)
            {
                return "the tile does not move: " + args.Item1;
            }
            var place = Point.Zero;
            for (Element e = dragged; e is VisualElement view; e = e.Parent)
            {
                place = place.Offset(view.X + view.TranslationX, view.Y + view.TranslationY);
            }
            dragged.IsDragging = true;
            MessagingCenter.Send(dragged, MenuItemContentView.EVENT_DRAG_STARTED, new MenuDragMessage { ViewPosition = place });
            target.IsDragging = false;
            MessagingCenter.Send(target, MenuItemContentView.EVENT_DRAG_FINISHED, new MenuDragMessage { Item1 = dragged.MenuItemId.ToString(), Item2 = target.MenuItemId });
            foreach (var tile in Screen.Visible(root).OfType<MenuItemContentView>().ToList())
            {
                tile.IsDragging = false;
                MessagingCenter.Send(tile, MenuItemContentView.EVENT_DRAG_FINISHED, new MenuDragMessage());
            }
            return "dragged " + args.Item1 + " onto " + args.Item2;
        }

        static MenuItemContentView TileOf(Element element)
        {
            while (element != null && !(element is MenuItemContentView))
            {
                element = element.Parent;
            }
            return element as MenuItemContentView;
        }
    }
}
