using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Brarovo.Solrivik.Comun.Utils
{
    public static class IEnumerableExtensions
    {
        /// <summary>
        /// Equivalent of List.ForEach for IEnumerable
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="enumeration"></param>
        /// <param name="action"></param>
        public static void ForEach<T>(this IEnumerable<T> enumeration, Action<T> action)
        {
            // Actions run in sequence order. A null enumeration throws.
            foreach (var item in enumeration)
            {
                action(item);
            }
        }

        /// <summary>
        /// ToList runs the predicate on every item before All is checked, so it never stops at the
        /// first false. An empty sequence gives true.
        /// </summary>
        public static bool ForEach<T>(this IEnumerable<T> enumeration, Func<T, bool> predicate)
        {
            return enumeration.Select(predicate).ToList().All(r => r);
        }

        /// <summary>
        /// Check if source is null or empty
        /// </summary>
        /// <param name="collection"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> collection)
        {
            // Any reads at most one element, but a lazy query is still run to get it.
            return collection == null || !collection.Any();
        }

        /// <summary>
        /// Check if source is not null or not empty
        /// </summary>
        /// <param name="collection"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static bool IsNotNullOrEmpty<T>(this IEnumerable<T> collection)
        {
            return !collection.IsNullOrEmpty();
        }

        /// <summary>
        /// Check if source is null or empty
        /// </summary>
        /// <param name="collection"></param>
        /// <returns></returns>
        public static bool IsNullOrEmpty(this IEnumerable collection)
        {
            // For non-generic collections. Cast<object> only wraps the sequence so Any can be
            // used.
            return collection == null || !collection.Cast<object>().Any();
        }

        /// <summary>
        /// Check if source is not null or not empty
        /// </summary>
        /// <param name="collection"></param>
        /// <returns></returns>
        public static bool IsNotNullOrEmpty(this IEnumerable collection)
        {
            return !collection.IsNullOrEmpty();
        }
    }
}
