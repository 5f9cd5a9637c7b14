// Stand-in for the Android head's Services/PreferencesService.cs (SharedPreferences file "com.brarovo.inet.beta",
// "_<user>" added for a user's own file), and the factory the app resolves it through (IPreferencesFactory:
// PreferencesServiceFacade.Enviroment and FromUser).
using Brarovo.Solrivik.Comun.Factory;
using Brarovo.Solrivik.Comun.Services;

namespace Solrivik.Phone.Droid
{
    public class PreferencesService : GenericPreferencesService
    {
        const string SHARED_PREFERENCES_FILENAME = "com.brarovo.inet.beta";

        readonly SharedPreferences sharedPreferences;

        // A null or empty username uses the shared file.
        public PreferencesService(string username)
        {
            var fileName = SHARED_PREFERENCES_FILENAME;
            if (!string.IsNullOrEmpty(username))
            {
                fileName += "_" + username;
            }
            sharedPreferences = new SharedPreferences(fileName);
        }

        public override bool ContainsKey(string key) => sharedPreferences.Contains(key);

        public override string GetRawKey(string key, string defaultValue) => sharedPreferences.GetString(key, defaultValue);

        public override void SetRawKey(string key, string value) => sharedPreferences.PutString(key, value);

        public override void RemoveKey(string key) => sharedPreferences.Remove(key);

        public override void RemoveAll() => sharedPreferences.Clear();
    }

    public class PreferencesFactory : IPreferencesFactory
    {
        public IPreferencesService GetForUser(string username) => new PreferencesService(username);
    }
}
