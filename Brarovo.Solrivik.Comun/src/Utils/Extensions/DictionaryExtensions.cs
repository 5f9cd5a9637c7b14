using System.Collections.Generic;

namespace Brarovo.Solrivik.Comun.Utils.Extensions
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// Adds the entry only when the key is not there yet; an existing value is kept.
        /// </summary>
        public static void AddWithoutReplace<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            if (!dictionary.ContainsKey(key))
            {
                dictionary.Add(key, value);
            }
        }
    }
}
