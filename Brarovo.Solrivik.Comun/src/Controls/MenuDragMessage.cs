/*
 * Carries the data for a menu drag: two untyped items, a menu item id, and finger and view
 * positions as points.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class MenuDragMessage
    {
        public object Item1 { get; set; }
        public object Item2 { get; set; }
        public long MenuItemId { get; set; }

        public Point FingerPosition { get; set; }
        public Point ViewPosition { get; set; }
    }
}
