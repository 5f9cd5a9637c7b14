/*
 * Gives access to a shared environment preference store and to per-user stores, and adds extension
 * methods that read and write by Preference rather than by raw key. Each extension first checks
 * that the preference belongs to the store it is used on, then passes preference.Value as the key
 * to the matching IPreferencesService method. The environment store is created once, lazily, from
 * the registered IPreferencesFactory with a null user name, while FromUser asks that factory on
 * every call. Clear and ClearConfiguration remove fixed sets of keys from the environment store
 * only.
 */
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;
using System;
using System.Linq;

namespace Brarovo.Solrivik.Comun.Services
{
    public static class PreferencesServiceFacade
    {
        public static IPreferencesService Enviroment
        {
            get { return enviroment.Value; }
        }

        public static IPreferencesService FromUser(string userName)
        {
            // Makes a new factory call on every invocation; whether the same name gets back the
            // same store depends on the factory.
            return DependencyService.Get<Brarovo.Solrivik.Comun.Factory.IPreferencesFactory>().GetForUser(userName);
        }

        #region GetKey
        public static T GetKey<T>(this IPreferencesService preferencesService, Preference preference)
        {
            CheckPreferenceInPreferencesService(preferencesService, preference);

            return preferencesService.GetKey<T>(preference.Value);
        }
        #endregion

        #region SetKey

        public static void SetKey(this IPreferencesService preferencesService, Preference preference, object value)
        {
            CheckPreferenceInPreferencesService(preferencesService, preference);

            preferencesService.SetKey(preference.Value, value);
        }

        /// <summary>
        /// The string is stored without JSON serialization, so a later GetKey parses it as JSON;
        /// with GenericPreferencesService a string that is not JSON is reset to "" and read as
        /// default.
        /// </summary>
        public static void SetRawKey(this IPreferencesService preferencesService, Preference preference, string value)
        {
            CheckPreferenceInPreferencesService(preferencesService, preference);

            preferencesService.SetRawKey(preference.Value, value);
        }
        #endregion

        #region RemoveKey

        public static void RemoveKey(this IPreferencesService preferencesService, Preference preference)
        {
            CheckPreferenceInPreferencesService(preferencesService, preference);

            preferencesService.RemoveKey(preference.Value);
        }
        #endregion

        #region ContainsKey
        public static bool ContainsKey(this IPreferencesService preferencesService, Preference preference)
        {
            CheckPreferenceInPreferencesService(preferencesService, preference);

            return preferencesService.ContainsKey(preference.Value);
        }
        #endregion

        /// <summary>
        /// Removes nineteen keys from the environment store, one after another; entries held in
        /// user stores are left untouched.
        /// </summary>
        public static void Clear()
        {
            Enviroment.RemoveKey(PreferencesKeys.LOGIN_DATA);
            Enviroment.RemoveKey(PreferencesKeys.INSTORIES_USER_DATA);
            Enviroment.RemoveKey(PreferencesKeys.CONFIGURATION);
            Enviroment.RemoveKey(PreferencesKeys.FINGERPRINT_ACTIVATED);
            Enviroment.RemoveKey(PreferencesKeys.FACEID_ACTIVATED);
            Enviroment.RemoveKey(PreferencesKeys.MENU_USER_FAVORITES);
            Enviroment.RemoveKey(PreferencesKeys.CARDS);
            Enviroment.RemoveKey(PreferencesKeys.VERSION_UPDATE);
            Enviroment.RemoveKey(PreferencesKeys.PASSBOOK_SERIAL_NUMBER);
            Enviroment.RemoveKey(PreferencesKeys.INSTORIES_LAST_OPENING_DATE);
            Enviroment.RemoveKey(PreferencesKeys.WESHARE_LAST_OPENING_DATE);
            Enviroment.RemoveKey(PreferencesKeys.HOME_CARDS_CACHE);
            Enviroment.RemoveKey(PreferencesKeys.HOME_ARTICLES_CACHE);
            Enviroment.RemoveKey(PreferencesKeys.HOME_SHORTCUTS_CACHE);
            Enviroment.RemoveKey(PreferencesKeys.CONNECTION_MANAGER_LAST_CHECK_DATE);
            Enviroment.RemoveKey(PreferencesKeys.ZDT_CHANNELS_CACHE);
            Enviroment.RemoveKey(PreferencesKeys.ZDT_CHANNELS_ITEMS_CACHE);
            Enviroment.RemoveKey(PreferencesKeys.LOGIN_USER_FRANCHISEE);
            Enviroment.RemoveKey(PreferencesKeys.LOGIN_USER_CANDIDATE);
        }

        /// <summary>
        /// A narrower reset that removes only the CONFIGURATION and INSTORIES_USER_DATA entries.
        /// </summary>
        public static void ClearConfiguration()
        {
            Enviroment.RemoveKey(PreferencesKeys.CONFIGURATION);
            Enviroment.RemoveKey(PreferencesKeys.INSTORIES_USER_DATA);
        }

        static void CheckPreferenceInPreferencesService(IPreferencesService preferencesService, Preference preference)
        {
            // Store identity is a reference comparison with Enviroment, which also forces the lazy
            // environment store to be created even when a user store is passed. Example: an
            // environment preference used on a FromUser store throws, and so does a
            // non-environment preference used on Enviroment.
            if (preferencesService == Enviroment && !preference.IsEnviromentPreference)
            {
                throw new ArgumentException("The selected preference is not accessible from the Enviroment PreferencesService", nameof(preference));
            }
            if (preferencesService != Enviroment && preference.IsEnviromentPreference)
            {
                throw new ArgumentException("The selected preference is not accessible from the User PreferencesService", nameof(preference));
            }
        }

        /// <summary>
        /// Lazy&lt;T&gt; in its default thread-safe mode runs the factory call at most once, on the
        /// first read of Enviroment; a static field initializer runs before that first read.
        /// </summary>
        static Lazy<Services.IPreferencesService> enviroment = new Lazy<IPreferencesService>(() => { return DependencyService.Get<Brarovo.Solrivik.Comun.Factory.IPreferencesFactory>().GetForUser(null); });
    }
}
