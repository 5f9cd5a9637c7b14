/*
 * Key-value preferences with raw string access, typed generic reads, object writes, and removal of
 * one key or all keys.
 */
namespace Brarovo.Solrivik.Comun.Services
{
    public interface IPreferencesService
    {
        string GetRawKey(string key, string defaultValue);
        void SetRawKey(string key, string value);
        bool ContainsKey(string key);
        T GetKey<T>(string key);
        void SetKey(string key, object value);

        void RemoveKey(string key);
        void RemoveAll();
    }
}
