// Stand-in for the app's back-ends: the GraphQL resolver registry. A resolver computes a field's
// JSON value from its arguments, the store and the caller; the engine then projects the
// selection set from that value. Fields with no resolver get the default (see Executor).

using Newtonsoft.Json.Linq;

namespace Solrivik.Server
{
    public delegate JToken Resolver(Call call);

    /// <summary>A filter for one key of a list's filter arguments: does the item match the value?</summary>
    public delegate bool ListFilter(JObject item, JToken value, Call call);

    /// <summary>An error answered in "errors"; a code is written as the app reads it: "(404) Not found".</summary>
    public sealed class GraphQLFault : Exception
    {
        public GraphQLFault(string message) : base(message)
        {
        }

        public GraphQLFault(int code, string message) : base($"({code}) {message}")
        {
        }
    }

    public sealed class Schema
    {
        internal readonly Dictionary<string, Resolver> Queries = new Dictionary<string, Resolver>(StringComparer.Ordinal);
        internal readonly Dictionary<string, Resolver> Mutations = new Dictionary<string, Resolver>(StringComparer.Ordinal);
        internal readonly Dictionary<string, Resolver> Fields = new Dictionary<string, Resolver>(StringComparer.Ordinal);
        internal readonly Dictionary<string, ListFilter> Filters = new Dictionary<string, ListFilter>(StringComparer.Ordinal);
        private readonly Dictionary<string, HashSet<string>> implemented = new Dictionary<string, HashSet<string>>(StringComparer.Ordinal);

        /// <summary>A top-level query field.</summary>
        public Schema Query(string name, Resolver resolver)
        {
            Queries[name] = resolver;
            return this;
        }

        /// <summary>A top-level mutation field.</summary>
        public Schema Mutation(string name, Resolver resolver)
        {
            Mutations[name] = resolver;
            return this;
        }

        /// <summary>A field of any object below the top (e.g. "iLike"); call.Parent is the object, call.Default() its stored value.</summary>
        public Schema Field(string name, Resolver resolver)
        {
            Fields[name] = resolver;
            return this;
        }

        /// <summary>How a list filter key (e.g. "location") is matched, instead of the generic comparison.</summary>
        public Schema Filter(string key, ListFilter filter)
        {
            Filters[key] = filter;
            return this;
        }

        /// <summary>Declares that objects whose "__typename" is type match fragments on these interfaces.</summary>
        public Schema Implements(string type, params string[] interfaces)
        {
            if (!implemented.TryGetValue(type, out var set))
            {
                implemented[type] = set = new HashSet<string>(StringComparer.Ordinal);
            }
            set.UnionWith(interfaces);
            return this;
        }

        internal bool TypeMatches(string typeCondition, string typeName) =>
            typeCondition == null || typeName == null || typeCondition == typeName ||
            (implemented.TryGetValue(typeName, out var set) && set.Contains(typeCondition));

        /// <summary>A schema with every area's resolvers.</summary>
        public static Schema FromAreas(IEnumerable<IArea> areas)
        {
            var schema = new Schema();
            foreach (var area in areas)
            {
                area.Resolvers(schema);
            }
            return schema;
        }
    }

    /// <summary>One field being resolved.</summary>
    public sealed class Call
    {
        private readonly Executor executor;
        private readonly Func<Call, JToken> fallback;

        internal Call(Executor executor, string name, string alias, JObject args, JToken parent, IReadOnlyCollection<string> selected, Func<Call, JToken> fallback)
        {
            this.executor = executor;
            this.fallback = fallback;
            Name = name;
            Alias = alias;
            Args = args;
            Parent = parent;
            Selected = selected;
        }

        public string Name { get; }
        public string Alias { get; }

        /// <summary>The arguments, variables already put in; absent arguments are absent.</summary>
        public JObject Args { get; }

        /// <summary>The object the field belongs to; null at the top.</summary>
        public JToken Parent { get; }

        /// <summary>The field names selected directly under this field (fragments included).</summary>
        public IReadOnlyCollection<string> Selected { get; }

        public Store Store => executor.Store;
        public Caller Caller => executor.Caller;
        public Schema Schema => executor.Schema;

        /// <summary>The signed-in user's record; a 401 when nobody is signed in.</summary>
        public JObject User => Caller.RequireUser();

        public JToken Arg(string name) => Args[name];
        public string Str(string name) => Json.Str(Args[name]);
        public int? Int(string name) => Json.Int(Args[name]);
        public long? Long(string name) => Json.Long(Args[name]);
        public double? Double(string name) => Json.Double(Args[name]);
        public bool? Bool(string name) => Json.Bool(Args[name]);

        /// <summary>The argument's value, or a GraphQL error when it is missing.</summary>
        public string Required(string name) => Str(name) ?? throw new GraphQLFault($"Argument \"{name}\" is required.");

        public bool Selects(string field) => Selected.Contains(field);

        /// <summary>What the field would be without its resolver (the stored value, or the default list/item).</summary>
        public JToken Default() => fallback(this);

        /// <summary>
        /// The items filtered, sorted and paged by this field's arguments (see Lists); as a page
        /// {nodes, pageInfo, totalCount} when the selection asks for nodes or pageInfo, else as a list.
        /// </summary>
        public JToken List(IEnumerable<JToken> items) => Lists.Shape(Lists.Query(items, Args, this), Selects("nodes") || Selects("pageInfo") || Selects("totalCount"));
    }
}
