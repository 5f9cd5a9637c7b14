/*
 * Dictionary helpers for request variables. FilterVariables keeps only whitelisted keys and
 * reduces a JSON "content" value to its version title, rewritten as a brace-and-equals string.
 * ObjectToDictionary converts an untyped dictionary to a typed one only when every entry fits.
 * ToDebugString formats a dictionary in the same brace-and-equals style.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Brarovo.Solrivik.Comun.Utils
{
    public static class VariablesJsonUtils
    {
        /// <summary>
        /// Keys copied unchanged; "userId" appears twice, which has no effect on the IndexOf
        /// lookup.
        /// </summary>
        private static readonly string[] arrayVariables = { "comment", "userId", "filter", "userId", "terms", "contentId", "like", "id", "reportContent", "authorId", "searchTerm", "tagId", "tagName", "followId" };
        private static readonly string content = "content";
        private static readonly string version = "version";
        private static readonly string Title = "title";

        public static Dictionary<string, Object> FilterVariables(Dictionary<string, Object> variablesDictionary)
        {
            var res = new Dictionary<string, Object>();
            foreach (var item in variablesDictionary)
            {
                if (Array.IndexOf(arrayVariables, item.Key) >= 0)
                {
                    res.Add(item.Key, item.Value);
                }
                if (item.Key.Equals(content))
                {
                    // The value is turned into text and parsed as JSON; an empty string yields no
                    // entries.
                    var contentDictionary = ContentToDictionary(item.Value.ToString());
                    foreach (var elementContentDictionary in contentDictionary)
                    {
                        if (elementContentDictionary.Key.Equals(version))
                        {
                            var versionDictionary = ContentToDictionary(elementContentDictionary.Value.ToString());
                            foreach (var elementVersionDictionary in versionDictionary)
                            {
                                if (elementVersionDictionary.Key.Equals(Title))
                                {
                                    // Example: content {"version":{"title":"Hi"}} produces content
                                    // = "{version={title=Hi}}", because the nested version object
                                    // is reparsed from its JSON text.
                                    res.Add(content, "{" + version + "={" + Title + "=" + elementVersionDictionary.Value.ToString() + "}}");
                                }
                            }
                        }
                    }
                }
            }
            return res;
        }

        public static Dictionary<TKey, TValue> ObjectToDictionary<TKey, TValue>(object obj)
        {
            // A dictionary already of the exact type is returned as is, not copied.
            if (obj is Dictionary<TKey, TValue> dictionary)
            {
                return dictionary;
            }

            if (!(obj is IDictionary dictionaryObj))
            {
                return (null);
            }

            Dictionary<TKey, TValue> result = new Dictionary<TKey, TValue>();
            foreach (DictionaryEntry entry in dictionaryObj)
            {
                // Any entry whose key or value doesn't fit the type parameters makes the whole
                // result null rather than being skipped; null values pass only when TValue can
                // hold null.
                if (!(entry.Value is TValue) && !(entry.Value == null && default(TValue) == null))
                {
                    return (null);
                }

                if (!(entry.Key is TKey))
                {
                    return (null);
                }

                result.Add((TKey)entry.Key, (TValue)entry.Value);
            }
            return (result);
        }

        public static string ToDebugString<TKey, TValue>(this IDictionary<TKey, TValue> dictionary)
        {
            // Example: entries a=1 and b=2 give "{a=1,b=2}".
            return "{" + string.Join(",", dictionary.Select(kv => kv.Key + "=" + kv.Value).ToArray()) + "}";
        }

        private static Dictionary<string, Object> ContentToDictionary(string content)
        {
            // Null or empty text gives an empty dictionary instead of calling the deserializer.
            return (string.IsNullOrEmpty(content)) ? new Dictionary<string, Object>() : JsonConvert.DeserializeObject<Dictionary<string, Object>>(content);
        }
    }
}
