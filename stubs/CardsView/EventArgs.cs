// Stand-in for the CardsView package (PanCardView, not served here): the event data a CardsView hands out.
using PanCardView.Enums;

namespace PanCardView.EventArgs
{
    public class ItemSwipedEventArgs : System.EventArgs
    {
        internal ItemSwipedEventArgs(object item, ItemSwipeDirection direction)
        {
            Item = item;
            Direction = direction;
        }

        public object Item { get; }

        public ItemSwipeDirection Direction { get; }
    }

    public class ItemDisappearingEventArgs : System.EventArgs
    {
    }
}

namespace PanCardView.Enums
{
    public enum ItemSwipeDirection
    {
        Left,
        Right,
        Up,
        Down
    }
}
