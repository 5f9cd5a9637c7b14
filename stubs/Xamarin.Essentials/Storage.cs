// Stand-in for the Xamarin.Essentials package (replaces it here): Preferences and SecureStorage as JSON files in the phone's data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        static readonly DataFile file = new DataFile("preferences.json");

        public static string Get(string key, string defaultValue)
        {
            return file.Get(key) ?? defaultValue;
        }

        // As on a device, setting null removes the key.
        public static void Set(string key, string value)
        {
            file.Set(key, value);
        }
    }

    public static class SecureStorage
    {
        static readonly DataFile file = new DataFile("securestorage.json");

        public static Task<string> GetAsync(string key)
        {
            return Task.FromResult(file.Get(key));
        }

        public static Task SetAsync(string key, string value)
        {
            if (value == null)
                throw new ArgumentNullException(nameof(value));
            file.Set(key, value);
            return Task.CompletedTask;
        }

        public static void RemoveAll()
        {
            file.Clear();
        }
    }

    // One string-to-string JSON file in the phone's data folder, read on each access and written on each change,
    // so a restarted app on the same folder sees the values.
    internal class DataFile
    {
        readonly string name;
        readonly object gate = new object();

        public DataFile(string name)
        {
            this.name = name;
        }

        // SOLRIVIK_PHONE_DATA, else <temp>/solrivik-phone; read each time so a run can point elsewhere.
        public static string Folder
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable("SOLRIVIK_PHONE_DATA");
                if (string.IsNullOrEmpty(folder))
                    folder = Path.Combine(Path.GetTempPath(), "solrivik-phone");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        string FilePath => Path.Combine(Folder, name);

        public string Get(string key)
        {
            if (key == null)
                throw new ArgumentNullException(nameof(key));
            lock (gate)
            {
                return Read().TryGetValue(key, out var value) ? value : null;
            }
        }

        public void Set(string key, string value)
        {
            if (key == null)
                throw new ArgumentNullException(nameof(key));
            lock (gate)
            {
                var values = Read();
                if (value == null)
                    values.Remove(key);
                else
                    values[key] = value;
                Write(values);
            }
        }

        public void Clear()
        {
            lock (gate)
            {
                Write(new Dictionary<string, string>());
            }
        }

        Dictionary<string, string> Read()
        {
            var path = FilePath;
            if (!File.Exists(path))
                return new Dictionary<string, string>();
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path))
                ?? new Dictionary<string, string>();
        }

        void Write(Dictionary<string, string> values)
        {
            var path = FilePath;
            var temp = path + ".tmp";
            File.WriteAllText(temp, JsonConvert.SerializeObject(values, Formatting.Indented));
            if (File.Exists(path))
                File.Delete(path);
            File.Move(temp, path);
        }
    }
}
