/*
 * Stores typed preference values as JSON strings on top of five abstract raw-string operations
 * that each platform subclass supplies; GetKey and SetKey convert between objects and those
 * strings.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Comun.Services
{
    public abstract class GenericPreferencesService : IPreferencesService
    {
        public T GetKey<T>(string key)
        {
            try
            {
                var json = GetRawKey(key, "");

                // A missing key (read back as the "" default), blank text or the literal "null"
                // that SetKey writes for a null value all yield default(T).
                if (string.IsNullOrWhiteSpace(json) || json == "null")
                {
                   return default(T);
                }

                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (JsonReaderException)
            {
                // Malformed JSON is overwritten with "", so later reads return default(T) without
                // trying to parse it again.
                SetRawKey(key, "");
                return default(T);
            }
        }

        public void SetKey(string key, object value)
        {
            var json = JsonConvert.SerializeObject(value);

            SetRawKey(key, json);
        }

        #region Abstraction methods to implement in each platform

        public abstract string GetRawKey(string key, string defaultValue);
        public abstract void SetRawKey(string key, string value);
        public abstract bool ContainsKey(string key);
        public abstract void RemoveKey(string key);
        public abstract void RemoveAll();
        #endregion
    }
}
