// Stand-in for the Android head's Services/LegacyPreferencesService.cs: the preferences of the app's old version
// (the default SharedPreferences, keys prefixed "com.brarovo.inetmob.") and its secure storage file, whose PIN key
// is RSA-encrypted with a key of the Android keystore.
using System;
using Brarovo.Solrivik.Comun.Legacy;
using Newtonsoft.Json;

namespace Solrivik.Phone.Droid
{
    public class LegacyPreferencesService : ILegacyPreferencesService
    {
        const string INITIAL_CODE_KEY = "_SS_initial-code";
        const string ALIAS = "com.brarovo.inetmob.com.brarovo.inetmob.ss";
        const string PREFIX = "com.brarovo.inetmob.";

        readonly SharedPreferences sharedPreferences = new SharedPreferences("com.brarovo.inetmob_preferences");
        readonly SharedPreferences secureStoragePreferences = new SharedPreferences(ALIAS + "_SS");

        public string GetLegacyPin()
        {
            var initialCode = secureStoragePreferences.GetString(INITIAL_CODE_KEY, null);
            if (string.IsNullOrWhiteSpace(initialCode))
            {
                return "";
            }
            // The key that decrypts it lives in the keystore of the phone the old version ran on; this phone has none.
            throw new Exception("Failed to load key for " + ALIAS);
        }

        public T GetKey<T>(string key)
        {
            key = PREFIX + key;
            try
            {
                var json = sharedPreferences.GetString(key, "");
                if (string.IsNullOrWhiteSpace(json) || json == "null")
                {
                    return default(T);
                }
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (JsonReaderException)
            {
                sharedPreferences.PutString(key, "");
                return default(T);
            }
        }

        public void SetKey(string key, object value)
        {
            sharedPreferences.PutString(PREFIX + key, JsonConvert.SerializeObject(value));
        }

        public bool GetBooleanRawKey(string key)
        {
            return sharedPreferences.GetBoolean(PREFIX + key, false);
        }

        public void RemoveAll()
        {
            sharedPreferences.Clear();
            secureStoragePreferences.Clear();
        }
    }
}
