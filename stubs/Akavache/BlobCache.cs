// Stand-in for the Akavache package (not served here): BlobCache.LocalMachine as a JSON file in the phone's data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Akavache
{
    public static class BlobCache
    {
        static readonly IBlobCache localMachine = new JsonFileBlobCache("blobcache-localmachine.json");

        // Kept across app restarts on the same data folder.
        public static IBlobCache LocalMachine => localMachine;
    }

    // Every call does its work at once and returns an observable with the outcome.
    public interface IBlobCache
    {
        IObservable<Unit> InsertObject<T>(string key, T value, TimeSpan? expiration = null);

        // Errors with KeyNotFoundException when the key is missing or expired.
        IObservable<T> GetObject<T>(string key);

        IObservable<IEnumerable<string>> GetAllKeys();

        IObservable<Unit> Invalidate(string key);
    }

    // One JSON file {key: {Value, Expires}} in SOLRIVIK_PHONE_DATA, else <temp>/solrivik-phone,
    // read on each call and written on each change. Values are stored as JSON of their runtime type.
    // GetObject<T> is a public instance method: callers find it by reflection on this type.
    internal sealed class JsonFileBlobCache : IBlobCache
    {
        readonly string name;
        readonly object gate = new object();

        public JsonFileBlobCache(string name)
        {
            this.name = name;
        }

        class Entry
        {
            public JToken Value { get; set; }

            public DateTimeOffset? Expires { get; set; }
        }

        public IObservable<Unit> InsertObject<T>(string key, T value, TimeSpan? expiration = null)
        {
            try
            {
                if (key == null)
                {
                    throw new ArgumentNullException(nameof(key));
                }
                var token = value == null ? JValue.CreateNull() : JToken.FromObject(value);
                lock (gate)
                {
                    var entries = Read();
                    entries[key] = new Entry { Value = token, Expires = DateTimeOffset.UtcNow + expiration };
                    Write(entries);
                }
                return Observable.Return(Unit.Default);
            }
            catch (Exception ex)
            {
                return Observable.Throw<Unit>(ex);
            }
        }

        public IObservable<T> GetObject<T>(string key)
        {
            try
            {
                if (key == null)
                {
                    throw new ArgumentNullException(nameof(key));
                }
                Entry entry;
                lock (gate)
                {
                    var entries = Read();
                    if (!entries.TryGetValue(key, out entry) || IsExpired(entry))
                    {
                        throw new KeyNotFoundException($"The key {key} is not in the cache.");
                    }
                }
                return Observable.Return(entry.Value.ToObject<T>());
            }
            catch (Exception ex)
            {
                return Observable.Throw<T>(ex);
            }
        }

        public IObservable<IEnumerable<string>> GetAllKeys()
        {
            try
            {
                lock (gate)
                {
                    var keys = Read().Where(e => !IsExpired(e.Value)).Select(e => e.Key).ToList();
                    return Observable.Return<IEnumerable<string>>(keys);
                }
            }
            catch (Exception ex)
            {
                return Observable.Throw<IEnumerable<string>>(ex);
            }
        }

        // Removing a key that is not there is not an error.
        public IObservable<Unit> Invalidate(string key)
        {
            try
            {
                lock (gate)
                {
                    var entries = Read();
                    if (key != null && entries.Remove(key))
                    {
                        Write(entries);
                    }
                }
                return Observable.Return(Unit.Default);
            }
            catch (Exception ex)
            {
                return Observable.Throw<Unit>(ex);
            }
        }

        static bool IsExpired(Entry entry)
        {
            return entry.Expires.HasValue && entry.Expires.Value <= DateTimeOffset.UtcNow;
        }

        // Read each time so a run can point SOLRIVIK_PHONE_DATA elsewhere.
        string FilePath
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable("SOLRIVIK_PHONE_DATA");
                if (string.IsNullOrEmpty(folder))
                {
                    folder = Path.Combine(Path.GetTempPath(), "solrivik-phone");
                }
                Directory.CreateDirectory(folder);
                return Path.Combine(folder, name);
            }
        }

        Dictionary<string, Entry> Read()
        {
            var path = FilePath;
            if (!File.Exists(path))
            {
                return new Dictionary<string, Entry>();
            }
            var json = File.ReadAllText(path);
            return JsonConvert.DeserializeObject<Dictionary<string, Entry>>(json, Settings)
                ?? new Dictionary<string, Entry>();
        }

        // Expired entries are dropped whenever the file is written.
        void Write(Dictionary<string, Entry> entries)
        {
            foreach (var key in entries.Where(e => IsExpired(e.Value)).Select(e => e.Key).ToList())
            {
                entries.Remove(key);
            }
            var path = FilePath;
            var temp = path + ".tmp";
            File.WriteAllText(temp, JsonConvert.SerializeObject(entries, Formatting.Indented, Settings));
            if (File.Exists(path))
            {
                File.Replace(temp, path, null);
            }
            else
            {
                File.Move(temp, path);
            }
        }

        // Stored values keep their JSON text as written (no date parsing on read).
        static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            DateParseHandling = DateParseHandling.None
        };
    }
}
