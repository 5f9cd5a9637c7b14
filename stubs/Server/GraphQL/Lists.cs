// Stand-in for the app's back-ends: lists filtered, sorted and paged by the arguments the app
// sends, the same way for every list (GraphQL fields and REST alike):
//   paging  count|first|limit|size with offset|start|skip|after (a cursor is the next offset) or page (0-based, with size);
//   sort    sort|orderBy: {field: PUBLISH_DATE, sortType: DESC} (or a list of them), sorting: [{field, direction}],
//           order: ASC|DESC alone keeps or reverses the stored order;
//   filter  every other argument; an object argument (searchTerms: {...}) is a group of filters; null filters nothing;
//           key k matches item[k], or for "fooId" item.foo.id / item.fooIds / item.foos[].id (fooes, fooies), for "fooIds" also item.fooId;
//           list values match any; text keys (terms, searchTerms, text, search, query, filter...) search every string;
//           Schema.Filter(key, ...) replaces the comparison for a key.

using Newtonsoft.Json.Linq;

namespace Solrivik.Server
{
    public sealed class ListResult
    {
        public List<JToken> Items;
        public int Total;
        public int Offset;

        public bool HasNextPage => Offset + Items.Count < Total;
    }

    public static class Lists
    {
        private static readonly HashSet<string> PagingKeys = new HashSet<string>(StringComparer.Ordinal)
        {
            "count", "first", "limit", "size", "offset", "start", "skip", "after", "page", "sort", "sorting", "order", "orderBy"
        };

        private static readonly HashSet<string> TextKeys = new HashSet<string>(StringComparer.Ordinal)
        {
            "terms", "searchTerms", "searchTerm", "searchText", "text", "texto", "search", "query", "filter", "q"
        };

        public static ListResult Query(IEnumerable<JToken> items, JObject args, Call call = null)
        {
            args ??= new JObject();
            IEnumerable<JToken> list = items.Where(item => args.Properties()
                .Where(p => !PagingKeys.Contains(p.Name))
                .All(p => Matches(item, p.Name, p.Value, call)));
            list = Sort(list.ToList(), args);
            var all = list.ToList();

            var count = Json.Int(args["count"]) ?? Json.Int(args["first"]) ?? Json.Int(args["limit"]) ?? Json.Int(args["size"]);
            var offset = Json.Int(args["offset"]) ?? Json.Int(args["start"]) ?? Json.Int(args["skip"]) ?? Json.Int(args["after"]);
            if (offset == null && Json.Int(args["page"]) is int page && Json.Int(args["size"]) is int size)
            {
                offset = page * size;
            }
            var from = Math.Clamp(offset ?? 0, 0, all.Count);
            var take = count.HasValue && count.Value >= 0 ? Math.Min(count.Value, all.Count - from) : all.Count - from;
            return new ListResult { Items = all.GetRange(from, take), Total = all.Count, Offset = from };
        }

        /// <summary>The page {nodes, pageInfo {hasNextPage, totalElements, nextCursor}, totalCount}, or the bare list.</summary>
        public static JToken Shape(ListResult result, bool asPage)
        {
            var nodes = new JArray(result.Items);
            if (!asPage)
            {
                return nodes;
            }
            return new JObject
            {
                ["nodes"] = nodes,
                ["pageInfo"] = new JObject
                {
                    ["hasNextPage"] = result.HasNextPage,
                    ["totalElements"] = result.Total,
                    ["nextCursor"] = result.HasNextPage ? (result.Offset + result.Items.Count).ToString() : null
                },
                ["totalCount"] = result.Total
            };
        }

        public static bool Matches(JToken token, string key, JToken value, Call call = null)
        {
            if (Json.IsNull(value))
            {
                return true;
            }
            if (!(token is JObject item))
            {
                return false;
            }
            if (call != null && call.Schema.Filters.TryGetValue(key, out var filter))
            {
                return filter(item, value, call);
            }
            if (value is JObject group)
            {
                return group.Properties().All(p => Matches(item, p.Name, p.Value, call));
            }
            if (TextKeys.Contains(key) && value.Type == JTokenType.String)
            {
                return TextMatches(item, (string)value);
            }
            var wanted = Scalars(value).ToList();
            if (wanted.Count == 0)
            {
                return true;
            }
            var found = Lookup(item, key);
            if (found.Count == 0)
            {
                // An absent flag counts as false.
                return wanted.All(w => Json.Bool(w) == false);
            }
            return found.Any(f => wanted.Any(w => Json.Same(f, w)));
        }

        /// <summary>Every word of the text appears in some string of the item (case ignored).</summary>
        public static bool TextMatches(JToken item, string text)
        {
            var strings = item.SelectTokens("..*").Where(t => t.Type == JTokenType.String).Select(t => (string)t).ToList();
            return text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)
                .All(word => strings.Any(s => s.Contains(word, StringComparison.OrdinalIgnoreCase)));
        }

        private static List<JToken> Lookup(JObject item, string key)
        {
            var found = new List<JToken>();
            void Add(JToken t)
            {
                if (t is JArray array)
                {
                    foreach (var e in array)
                    {
                        Add(e);
                    }
                }
                else if (t is JObject o)
                {
                    Add(o["id"]);
                }
                else if (!Json.IsNull(t))
                {
                    found.Add(t);
                }
            }
            if (item.ContainsKey(key))
            {
                Add(item[key]);
            }
            else if (key.EndsWith("Ids", StringComparison.Ordinal) && key.Length > 3)
            {
                var stem = key.Substring(0, key.Length - 3);
                Add(item[stem + "Id"]);
                Add(item[stem]);
                foreach (var plural in Plurals(stem))
                {
                    Add(item[plural]);
                }
            }
            else if (key.EndsWith("Id", StringComparison.Ordinal) && key.Length > 2)
            {
                var stem = key.Substring(0, key.Length - 2);
                Add(item[stem]);
                Add(item[stem + "Ids"]);
                foreach (var plural in Plurals(stem))
                {
                    Add(item[plural]);
                }
            }
            return found;
        }

        /// <summary>foo -> foos, fooes, and for a final y fooies (category -> categories).</summary>
        public static IEnumerable<string> Plurals(string name)
        {
            yield return name + "s";
            yield return name + "es";
            if (name.EndsWith("y", StringComparison.Ordinal))
            {
                yield return name.Substring(0, name.Length - 1) + "ies";
            }
        }

        private static IEnumerable<JToken> Scalars(JToken value) =>
            value is JArray array ? array.SelectMany(Scalars) : Json.IsNull(value) ? Enumerable.Empty<JToken>() : new[] { value };

        private static List<JToken> Sort(List<JToken> items, JObject args)
        {
            var keys = new List<(string Field, bool Desc)>();
            void AddKey(JToken spec)
            {
                if (spec is JArray array)
                {
                    foreach (var s in array)
                    {
                        AddKey(s);
                    }
                }
                else if (spec is JObject o)
                {
                    var field = Json.Str(o["field"] ?? o["property"] ?? o["name"]);
                    var dir = Json.Str(o["sortType"] ?? o["direction"] ?? o["order"] ?? o["dir"]);
                    if (field != null)
                    {
                        keys.Add((FieldName(field), string.Equals(dir, "DESC", StringComparison.OrdinalIgnoreCase)));
                    }
                }
            }
            AddKey(args["sort"]);
            AddKey(args["orderBy"]);
            AddKey(args["sorting"]);
            AddKey(args["order"]);

            if (keys.Count == 0)
            {
                if (string.Equals(Json.Str(args["order"]), "DESC", StringComparison.OrdinalIgnoreCase))
                {
                    items.Reverse();
                }
                return items;
            }
            IOrderedEnumerable<JToken> sorted = null;
            foreach (var (field, desc) in keys)
            {
                Func<JToken, JToken> key = t => t is JObject o ? o[field] : null;
                var comparer = Comparer<JToken>.Create((a, b) => Compare(a, b, desc));
                sorted = sorted == null ? items.OrderBy(key, comparer) : sorted.ThenBy(key, comparer);
            }
            return sorted.ToList();
        }

        /// <summary>PUBLISH_DATE -> publishDate; a name already in camel case stays.</summary>
        public static string FieldName(string name)
        {
            if (name.Any(char.IsLower))
            {
                return name;
            }
            var parts = name.ToLowerInvariant().Split('_', StringSplitOptions.RemoveEmptyEntries);
            return parts[0] + string.Concat(parts.Skip(1).Select(p => char.ToUpperInvariant(p[0]) + p.Substring(1)));
        }

        /// <summary>Numbers by value, other values by text; missing values last either way.</summary>
        private static int Compare(JToken a, JToken b, bool desc)
        {
            bool na = Json.IsNull(a), nb = Json.IsNull(b);
            if (na || nb)
            {
                return na == nb ? 0 : na ? 1 : -1;
            }
            int result;
            if ((a.Type == JTokenType.Integer || a.Type == JTokenType.Float) && (b.Type == JTokenType.Integer || b.Type == JTokenType.Float))
            {
                result = ((double)a).CompareTo((double)b);
            }
            else
            {
                result = string.CompareOrdinal(Json.Str(a), Json.Str(b));
            }
            return desc ? -result : result;
        }
    }
}
