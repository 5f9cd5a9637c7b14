/*
 * Steps to the neighbour of an item in a read-only list, wrapping at both ends; the item is found
 * by value or by predicate through the Xamarin.Forms IndexOf helpers.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms.Internals;

namespace Brarovo.Solrivik.Comun.Utils
{
    public static class IReadOnlyListExtensions
    {
        public static T Previous<T>(this IReadOnlyList<T> list, T entity)
        {
            var position = list.IndexOf(entity) - 1;

            // At index 0 the position is -1, so the last item is returned; an index of -1 also
            // yields the last item.
            return position < 0 ? list[list.Count - 1] : list[position];
        }

        public static T Next<T>(this IReadOnlyList<T> list, T entity)
        {
            var position = list.IndexOf(entity) + 1;

            // From the last item the position equals Count and wraps to index 0; in a 3-item list,
            // Next of index 2 gives index 0.
            return position == list.Count ? list[0] : list[position];
        }

        public static T Previous<T>(this IReadOnlyList<T> list, Func<T, bool> predicate)
        {
            var position = list.IndexOf(predicate) - 1;

            return position < 0 ? list[list.Count - 1] : list[position];
        }

        public static T Next<T>(this IReadOnlyList<T> list, Func<T, bool> predicate)
        {
            var position = list.IndexOf(predicate) + 1;

            return position == list.Count ? list[0] : list[position];
        } 
    }
}
