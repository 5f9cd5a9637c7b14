using System.Collections.Generic;
using System.Linq;

namespace Brarovo.Solrivik.Comun.Utils
{
    public static class IReadOnlyDictionaryExtensions
    {
        /// <summary>
        /// Convertir un diccionario de solo lectura en un diccionario
        /// </summary>
        /// <param name="dict"></param>
        /// <typeparam name="TKey"></typeparam>
        /// <typeparam name="TValue"></typeparam>
        /// <returns></returns>
        public static Dictionary<TKey, TValue> ToDictionary<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dict)
        {
            // Resolves to LINQ's two-selector ToDictionary, not to this method. It builds a new
            // Dictionary, so adding or removing keys leaves the source unchanged.
            return dict.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
        }
    }
}
