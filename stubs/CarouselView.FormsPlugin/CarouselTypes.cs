// Stand-in for the CarouselView.FormsPlugin package (not served here): the enums, event arguments and IEnumerable helpers that go with CarouselViewControl.
using System;
using System.Collections;

namespace CarouselView.FormsPlugin.Abstractions
{
    public enum CarouselViewOrientation
    {
        Horizontal,
        Vertical
    }

    public enum IndicatorsShape
    {
        Circle,
        Square
    }

    public class PositionSelectedEventArgs : EventArgs
    {
        public int NewValue { get; set; }
    }

    // NewValue is how far the scroll to a page has got, in percent (0 to 100).
    public class ScrolledEventArgs : EventArgs
    {
        public double NewValue { get; set; }
    }

    public static class ItemsSourceExtensions
    {
        // A null source counts as empty.
        public static int GetCount(this IEnumerable source)
        {
            if (source == null)
            {
                return 0;
            }

            if (source is ICollection collection)
            {
                return collection.Count;
            }

            int count = 0;
            foreach (var item in source)
            {
                count++;
            }

            return count;
        }

        // Null when index is outside the source.
        public static object GetItem(this IEnumerable source, int index)
        {
            if (source == null || index < 0)
            {
                return null;
            }

            if (source is IList list)
            {
                return index < list.Count ? list[index] : null;
            }

            int i = 0;
            foreach (var item in source)
            {
                if (i++ == index)
                {
                    return item;
                }
            }

            return null;
        }
    }
}
