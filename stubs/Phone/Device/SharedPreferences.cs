// Stand-in for Android's SharedPreferences (what the Android head's preference services write into): one JSON file
// per preferences name under <phone data>/shared_prefs, read on each access and written on each change, so a
// restarted app on the same data folder finds its values.
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Solrivik.Phone.Droid
{
    /// <summary>
    /// Keeps each named set as a JSON file in shared_prefs. The file is re-read on every access and
    /// rewritten through a temporary file on each change, all under one shared lock.
    /// </summary>
    public sealed class SharedPreferences
    {
        static readonly object Gate = new object();
        readonly string name;

        public SharedPreferences(string name)
        {
            this.name = name;
        }

        string FilePath
        {
            get
            {
                var folder = Path.Combine(Phone.DataFolderNow, "shared_prefs");
                Directory.CreateDirectory(folder);
                return Path.Combine(folder, name + ".json");
            }
        }

        public bool Contains(string key)
        {
            lock (Gate)
            {
                return Read().ContainsKey(key);
            }
        }

        public string GetString(string key, string defaultValue)
        {
            lock (Gate)
            {
                // A value of another type gives the default here, where Android throws
                // ClassCastException instead.
                return Read().TryGetValue(key, out var value) && value.Type == JTokenType.String ? (string)value : defaultValue;
            }
        }

        public bool GetBoolean(string key, bool defaultValue)
        {
            lock (Gate)
            {
                return Read().TryGetValue(key, out var value) && value.Type == JTokenType.Boolean ? (bool)value : defaultValue;
            }
        }

        public void PutString(string key, string value)
        {
            Change(values =>
            {
                if (value == null)
                {
                    values.Remove(key);
                }
                else
                {
                    values[key] = value;
                }
            });
        }

        public void PutBoolean(string key, bool value)
        {
            Change(values => values[key] = value);
        }

        public void Remove(string key)
        {
            Change(values => values.Remove(key));
        }

        public void Clear()
        {
            Change(values => values.RemoveAll());
        }

        void Change(System.Action<JObject> change)
        {
            lock (Gate)
            {
                var values = Read();
                change(values);
                var path = FilePath;
                File.WriteAllText(path + ".tmp", values.ToString(Formatting.Indented));
                File.Move(path + ".tmp", path, true);
            }
        }

        JObject Read()
        {
            var path = FilePath;
            return File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
        }
    }
}
