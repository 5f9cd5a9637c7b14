/*
 * Backs GenericPreferencesService with an Android SharedPreferences file that stores every value
 * as a string through GetRawKey and SetRawKey. The constructors choose the file: the shared one,
 * reached through either the current activity or Forms context or a given context, or a per-user
 * file named after a username. Writes go through Apply, which updates the in-memory copy at once
 * and writes to disk in the background, so reads right after a write see the new value.
 */
using System;
using Android.Content;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Droid.Services
{
    public class PreferencesService : GenericPreferencesService
    {
        /// <summary>
        /// Base file name; per-user files append an underscore and the username.
        /// </summary>
        private const string SHARED_PREFERENCES_FILENAME = "com.brarovo.inet.beta";

        private readonly ISharedPreferences sSharedPreferences;

        public PreferencesService() : base()
        {
            var context =
                CrossCurrentActivity.Current.Activity ?? (Context)Xamarin.Forms.Forms.Context;
            // Private mode keeps the file readable only by this app.
            sSharedPreferences = context.GetSharedPreferences(SHARED_PREFERENCES_FILENAME, FileCreationMode.Private);
        }

        public PreferencesService(Context context) : base()
        {
            sSharedPreferences = context.GetSharedPreferences(SHARED_PREFERENCES_FILENAME, FileCreationMode.Private);
        }


        /// <summary>
        /// A null or empty username uses the shared file. Username "user1" gives
        /// com.brarovo.inet.beta_user1.
        /// </summary>
        public PreferencesService(string? username)
        {
            string prefsFileName = SHARED_PREFERENCES_FILENAME;
            if (!string.IsNullOrEmpty(username))
            {
                prefsFileName += $"_{username}";
            }

            var context =
                CrossCurrentActivity.Current.Activity ?? (Context)Xamarin.Forms.Forms.Context;
            sSharedPreferences = context.GetSharedPreferences(prefsFileName, FileCreationMode.Private);
        }


        public override bool ContainsKey(string key)
        {
            return sSharedPreferences.Contains(key);
        }

        public override string GetRawKey(string key, string? defaultValue)
        {
            // Returns defaultValue when the key is missing; Android throws ClassCastException if
            // the key holds a non-string value.
            return sSharedPreferences.GetString(key, defaultValue);
        }

        public override void SetRawKey(string key, string? value)
        {
            var prefEditor = sSharedPreferences.Edit();
            prefEditor.PutString(key, value);
            // Apply does not report failure, unlike Commit, which returns a success flag.
            prefEditor.Apply();
        }

        public override void RemoveKey(string key)
        {
            var prefEditor = sSharedPreferences.Edit();
            prefEditor.Remove(key);
            prefEditor.Apply();
        }

        public override void RemoveAll()
        {
            var prefEditor = sSharedPreferences.Edit();
            // Clears every key in this instance's file only; other users' files stay untouched.
            prefEditor.Clear();
            prefEditor.Apply();
        }
    }
}
