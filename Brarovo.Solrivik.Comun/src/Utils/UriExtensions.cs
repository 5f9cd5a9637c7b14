using System;
using System.Collections.Generic;
using System.Linq;

namespace Brarovo.Solrivik.Comun.Utils
{
    public static class UriExtensions
    {
        /// <summary>
        /// Appends the paths to the uri which start with or without separator (/)
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="paths"></param>
        /// <returns></returns>
        public static Uri Append(this Uri uri, params string[] paths)
        {
            return new Uri(paths.Aggregate(uri.AbsoluteUri, (current, path) => $"{current.TrimEnd('/')}/{path.TrimStart('/')}"));
        }

        /// <summary>
        /// Parses the query string to a Dictionary
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        public static Dictionary<string, string> ParseQueryString(this Uri uri)
        {
            if (uri == null)
                throw new ArgumentNullException("uri");

            // Uri.Query throws for a relative Uri, so uri must be absolute.
            if (uri.Query.Length == 0)
                return new Dictionary<string, string>();

            // E.g. "?a=1&b=2&a=3" gives a "1,3" and b "2". Both '&' and ';' separate pairs, and
            // values are not URL-decoded. "x=a=b" keeps "a=b", and "x" alone maps to "". Keys are
            // case-sensitive.
            return uri.Query.TrimStart('?')
                            .Split(new[] { '&', ';' }, StringSplitOptions.RemoveEmptyEntries)
                            .Select(parameter => parameter.Split(new[] { '=' }, 2))
                            .GroupBy(parts => parts[0],
                                     parts => parts.Length > 2 ? string.Join("=", parts, 1, parts.Length - 1) : (parts.Length > 1 ? parts[1] : ""))
                            .ToDictionary(grouping => grouping.Key,
                                          grouping => string.Join(",", grouping));
        }

        /// <summary>
        /// Gets the query parameter value.
        /// </summary>
        /// <returns>The parameter value.</returns>
        /// <param name="uri">URI.</param>
        /// <param name="parameter">Parameter.</param>
        public static string GetQueryParameterValue(this Uri uri, string parameter)
        {
            // A missing parameter gives null.
            uri.ParseQueryString().TryGetValue(parameter, out var value);
            return value;
        }
    }
}
