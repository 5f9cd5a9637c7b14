/*
 * Stores app settings in Android shared preferences as JSON text and reads a PIN kept in a second,
 * separate preferences file. GetKey and SetKey add PREFIX to the key and convert through Json.NET.
 * ContainsKey, GetRawKey, SetRawKey and RemoveKey use the key exactly as given, so reaching a
 * GetKey entry through them needs the prefix added by the caller. The PIN is stored as a JSON
 * EncryptedData record whose Base64 fields are decoded and passed to RSA.decrypt and
 * Legacy.AES.decrypt. Construction needs a current activity from CrossCurrentActivity.
 */
using System;
using Android.Content;
using Android.Preferences;
using Brarovo.Solrivik.Comun.Legacy;
using Brarovo.Solrivik.Droid.Legacy;
using Plugin.CurrentActivity;
using Xamarin.Forms;
using Brarovo.Solrivik.Droid.Services;
using Newtonsoft.Json;

[assembly: Xamarin.Forms.Dependency(typeof(LegacyPreferencesService))]
namespace Brarovo.Solrivik.Droid.Services
{
    public class LegacyPreferencesService : ILegacyPreferencesService
    {
        private ISharedPreferences sSharedPreferences;
        private ISharedPreferences secureStoragePreferences;
        private readonly string INITIAL_CODE_KEY = "_SS_initial-code";
        private readonly string ALIAS = "com.brarovo.inetmob.com.brarovo.inetmob.ss";
        private readonly string PREFIX = "com.brarovo.inetmob.";

        public LegacyPreferencesService()
        {
            sSharedPreferences = PreferenceManager.GetDefaultSharedPreferences(CrossCurrentActivity.Current.Activity);
            secureStoragePreferences = CrossCurrentActivity.Current.Activity.GetSharedPreferences(ALIAS + "_SS", FileCreationMode.EnableWriteAheadLogging);
        }

        public string GetLegacyPin()
        {
            // A missing or blank record leaves the PIN as an empty string.
            string initialCodeSS = secureStoragePreferences.GetString(INITIAL_CODE_KEY, null);
            string pin = "";
            if (!string.IsNullOrWhiteSpace(initialCodeSS))
            {
                var encryptedData = JsonConvert.DeserializeObject<EncryptedData>(initialCodeSS);
                var encKey = Convert.FromBase64String(encryptedData.Key);
                var ct = Convert.FromBase64String(encryptedData.Value.Ct);
                var iv = Convert.FromBase64String(encryptedData.Value.Iv);
                var adata = Convert.FromBase64String(encryptedData.Value.Adata);

                // The output of RSA.decrypt with ALIAS is passed as the key to Legacy.AES.decrypt,
                // along with ct, iv and adata.
                byte[] decryotedKey = RSA.decrypt(encKey, ALIAS);
                pin = Legacy.AES.decrypt(ct, decryotedKey, iv, adata);
            }

            return pin;
        }

        public T GetKey<T>(string key)
        {
            key = PREFIX + key;
            try
            {
                string json = GetRawKey(key, "");
                // SerializeObject writes "null" for a null value, so a key set to null reads back
                // as default(T), as does a missing key, which yields the empty default.
                if (string.IsNullOrWhiteSpace(json) || json == "null")
                    return default(T);
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (Newtonsoft.Json.JsonReaderException e)
            {
                // Unparseable JSON is replaced with an empty string so later reads return
                // default(T) without throwing again; other exception types are not caught.
                SetRawKey(key, "");
                return default(T);
            }
        }

        public void SetKey(string key, object value)
        {
            key = PREFIX + key;
            string json = JsonConvert.SerializeObject(value);
            SetRawKey(key, json);
        }

        public bool ContainsKey(string key)
        {
            return sSharedPreferences.Contains(key);
        }

        public string GetRawKey(string key, string defaultValue)
        {
            return sSharedPreferences.GetString(key, defaultValue);
        }

        public bool GetBooleanRawKey(string key)
        {
            key = PREFIX + key;
            // A missing key reads as false.
            return sSharedPreferences.GetBoolean(key, false);
        }

        public void SetRawKey(string key, string value)
        {
            ISharedPreferencesEditor sPreferencesEditor = sSharedPreferences.Edit();
            sPreferencesEditor.PutString(key, value); // Guardar
            // Apply updates the in-memory preferences at once and writes to disk in the background
            // without reporting failure.
            sPreferencesEditor.Apply();
        }

        public void RemoveKey(string key)
        {
            ISharedPreferencesEditor sPreferencesEditor = sSharedPreferences.Edit();
            sPreferencesEditor.Remove(key);
            sPreferencesEditor.Apply();
        }

        public void RemoveAll()
        {
            try
            {
                ISharedPreferencesEditor sPreferencesEditor = sSharedPreferences.Edit();
                // Clears every entry, not only prefixed ones; any exception from either file is
                // swallowed.
                sPreferencesEditor.Clear(); // Eliminar key
                sPreferencesEditor.Apply();

                if(secureStoragePreferences != null)
                {
                    sPreferencesEditor = secureStoragePreferences.Edit();
                    sPreferencesEditor.Clear(); // Eliminar secure storage
                    sPreferencesEditor.Apply();
                }
            }
            catch (Exception)
            {
                
            } 
        }
    }
}
