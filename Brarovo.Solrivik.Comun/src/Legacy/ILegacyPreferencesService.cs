/*
 * Typed reads, writes and bulk removal of keyed preferences, plus raw boolean reads and a legacy
 * PIN.
 */
namespace Brarovo.Solrivik.Comun.Legacy
{
    public interface ILegacyPreferencesService
    {
        T GetKey<T>(string key);
        void SetKey(string key, object value);
        void RemoveAll();
        bool GetBooleanRawKey(string key);
        string GetLegacyPin();
    }
}
