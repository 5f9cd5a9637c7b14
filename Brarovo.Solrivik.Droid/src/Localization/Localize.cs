/*
 * Resolves and applies the app's culture on Android. GetCurrentCultureInfo picks a culture in a
 * fixed order: first a language saved in preferences by a manual change, then the culture cached
 * in this instance, then one derived from the device locale. InitCultureInfo caches that choice
 * and applies it to the calling thread. SetCurrentCultureInfo applies a new culture and caches it,
 * and for manual changes it also saves the culture's name so that later lookups keep returning it.
 */
using System;
using System.Globalization;
using System.Threading;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Droid.Localization
{
    public class Localize : ILocalize
    {
        /// <summary>
        /// Cache shared by the three culture methods; it stays null until InitCultureInfo runs or
        /// SetCurrentCultureInfo gets a non-null culture.
        /// </summary>
        private CultureInfo currentCultureInfo;

        public CultureInfo InitCultureInfo()
        {
            currentCultureInfo = GetCurrentCultureInfo();

            // Only the calling thread's cultures change; other threads keep their own.
            Thread.CurrentThread.CurrentCulture = currentCultureInfo;
            Thread.CurrentThread.CurrentUICulture = currentCultureInfo; 

            return currentCultureInfo;
        }

        public CultureInfo GetCurrentCultureInfo()
        {
            // Recuperar el cultureinfo elegido de manera manual
            if (PreferencesServiceFacade.ContainsKey(PreferencesServiceFacade.Enviroment, PreferencesKeys.MANUAL_LANGUAGE))
            {
                // The saved name is parsed as given, and a name that CultureInfo does not
                // recognise throws CultureNotFoundException here.
                var l = new CultureInfo(PreferencesServiceFacade.GetKey<string>(PreferencesServiceFacade.Enviroment, PreferencesKeys.MANUAL_LANGUAGE));

                return l;
            }

            // Recuperar el cultureino del cambio de idioma
            if (currentCultureInfo != null)
                return currentCultureInfo;

            return GetCurrentCultureDevice();
        }
        
        public void SetCurrentCultureInfo(CultureInfo cultureInfo, bool automatic)
        {
            // A null culture is ignored entirely: nothing is applied, cached or saved.
            if (cultureInfo != null)
            {
                var androidLocale = new Java.Util.Locale(cultureInfo.Name);
                if (Android.App.Application.Context != null)
                {
                    var configuration = new Android.Content.Res.Configuration(Android.App.Application.Context.Resources.Configuration);
                    configuration.Locale = androidLocale;

                    Android.App.Application.Context.CreateConfigurationContext(configuration);
                }

                Thread.CurrentThread.CurrentCulture = cultureInfo;
                Thread.CurrentThread.CurrentUICulture = cultureInfo;
                currentCultureInfo = cultureInfo;

                // Si el cambio es manual, persistirlo
                if (!automatic)
                {
                    // GetCurrentCultureInfo checks this key before anything else, so a saved
                    // manual language takes precedence over later automatic changes.
                    PreferencesServiceFacade.SetKey(PreferencesServiceFacade.Enviroment, PreferencesKeys.MANUAL_LANGUAGE, cultureInfo.Name);
                }
            }
        }

        public CultureInfo GetCurrentCultureDevice()
        {
            string ietfLanguageTag = null;
            var androidLocale = Java.Util.Locale.Default;
            if (androidLocale != null)
            {
                // Java formats locales with underscores, so es_ES becomes the tag es-ES; if
                // Locale.Default is null the tag stays null.
                ietfLanguageTag = androidLocale.ToString().Replace("_", "-");
            }

            var locale = LocalizeUtils.GetAvailableLocale(ietfLanguageTag);

            // en-US is handed to TryGetCultureInfo as the fallback; its boolean result is ignored
            // and only the out value is returned.
            var defaultCultureInfo = new CultureInfo("en-US");
            CultureInfoUtils.TryGetCultureInfo(locale, defaultCultureInfo, out var resultado);

            return resultado;
        }
    }
}
