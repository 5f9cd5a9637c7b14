// Stand-in for the app's back-ends: the in-memory JSON store. Each data/<name>.json seed file
// holding an array is the collection <name>; any other JSON value is the document <name>.
// A new store is loaded at every start, so each run begins from the seed files.
// One request at a time: the server holds Gate for the whole of each request, so handlers
// and resolvers need no locks; code outside a request (a test) uses Locked(...).

using Newtonsoft.Json.Linq;

namespace Solrivik.Server
{
    public sealed class Store
    {
        private readonly Dictionary<string, JToken> entries = new Dictionary<string, JToken>(StringComparer.Ordinal);

        public SemaphoreSlim Gate { get; } = new SemaphoreSlim(1, 1);

        /// <summary>Runs f holding Gate (for use outside a request, e.g. from a test).</summary>
        public T Locked<T>(Func<Store, T> f)
        {
            Gate.Wait();
            try
            {
                return f(this);
            }
            finally
            {
                Gate.Release();
            }
        }

        public string Folder { get; }

        public Store(string folder)
        {
            Folder = folder;
            if (folder != null && Directory.Exists(folder))
            {
                foreach (var file in Directory.GetFiles(folder, "*.json").OrderBy(f => f, StringComparer.Ordinal))
                {
                    try
                    {
                        entries[Path.GetFileNameWithoutExtension(file)] = Json.Parse(File.ReadAllText(file));
                    }
                    catch (Exception e)
                    {
                        throw new InvalidDataException($"Seed file {file}: {e.Message}", e);
                    }
                }
            }
        }

        public IEnumerable<string> Names => entries.Keys;

        public bool Has(string name) => entries.ContainsKey(name);

        public bool HasCollection(string name) => entries.TryGetValue(name, out var t) && t is JArray;

        /// <summary>The collection of that name; an empty one is created when it does not exist.</summary>
        public JArray Collection(string name)
        {
            if (entries.TryGetValue(name, out var token) && token is JArray array)
            {
                return array;
            }
            if (token != null)
            {
                throw new InvalidOperationException($"'{name}' is a document, not a collection.");
            }
            array = new JArray();
            entries[name] = array;
            return array;
        }

        /// <summary>The document of that name, or null.</summary>
        public JToken Document(string name) => entries.TryGetValue(name, out var token) && !(token is JArray) ? token : null;

        public void SetDocument(string name, JToken document) => entries[name] = document;

        /// <summary>The item of the collection whose "id" has the same text as id, or null.</summary>
        public JObject Find(string collection, object id) => Find(collection, "id", id);

        /// <summary>The first item of the collection whose field has the same text as value, or null.</summary>
        public JObject Find(string collection, string field, object value)
        {
            if (!HasCollection(collection) || value == null)
            {
                return null;
            }
            var wanted = value as JToken ?? JToken.FromObject(value);
            return Collection(collection).OfType<JObject>().FirstOrDefault(o => Json.Same(o[field], wanted));
        }

        /// <summary>Adds the item, giving it the next free "id" when it has none. Returns the item.</summary>
        public JObject Add(string collection, JObject item)
        {
            if (Json.IsNull(item["id"]))
            {
                item["id"] = NextId(collection);
            }
            Collection(collection).Add(item);
            return item;
        }

        public bool Remove(string collection, object id)
        {
            var item = Find(collection, id);
            if (item == null)
            {
                return false;
            }
            item.Remove();
            return true;
        }

        /// <summary>One more than the highest numeric id of the collection, as text.</summary>
        public string NextId(string collection)
        {
            long max = 0;
            if (HasCollection(collection))
            {
                foreach (var item in Collection(collection).OfType<JObject>())
                {
                    var n = Json.Long(item["id"]);
                    if (n.HasValue && n.Value > max)
                    {
                        max = n.Value;
                    }
                }
            }
            return (max + 1).ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
