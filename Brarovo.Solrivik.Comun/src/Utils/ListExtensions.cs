using System.Collections.Generic;

namespace Brarovo.Solrivik.Comun.Utils
{
    /// <summary>
    /// All extensions we have for IList
    /// </summary>
    public static class ListExtensions
    {
        /// <summary>
        /// Move an item from the position inside the IList
        /// </summary>
        /// <param name="list">List to move</param>
        /// <param name="item">Item to move</param>
        /// <param name="newIndex">New index of the element</param>
        /// <typeparam name="T">Any</typeparam>
        public static void Move<T>(this IList<T> list, T item, int newIndex)
        {
            // Remove drops only the first equal item. newIndex counts in the list after removal:
            // [a, b, c].Move(a, 2) gives [b, c, a]. An item not in the list is still inserted.
            list.Remove(item);
            list.Insert(newIndex, item);
        }

        /// <summary>
        /// Set elements size of the list changing it
        /// </summary>
        /// <param name="list"></param>
        /// <param name="newSize"></param>
        public static void SetSize<T>(this IList<T> list, int newSize) where T : new()
        {
            // Trims from the end or pads the end with new T(). E.g. going from Count 5 to 3
            // removes the last two. newSize must not be negative.
            if (list.Count != newSize)
            {
                if (list.Count > newSize)
                {
                    // Computed once before the loop, since Count drops on each removal.
                    var countDelete = list.Count - newSize;
                    for (var i = 0; i < countDelete; i++)
                    {
                        list.RemoveAt(list.Count - 1);
                    }
                }
                else
                {
                    var countAdd = newSize - list.Count;
                    for (var i = 0; i < countAdd; i++)
                    {
                        list.Add(new T());
                    }
                }
            }
        }
    }
}
