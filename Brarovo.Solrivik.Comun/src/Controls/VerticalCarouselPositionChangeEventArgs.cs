/*
 * Holds a new carousel position and the sender's hash code, both settable.
 */
namespace Brarovo.Solrivik.Comun.Controls
{
    public class VerticalCarouselPositionChangeEventArgs
    {
        public int NewPosition { get; set; }

        public int SenderHashCode { get; set; }
    }
}
