/*
 * Static front for the platform localization and location services. Culture changes are applied
 * both to TextResources.Culture and to the platform service, so resource lookups and the platform
 * stay in step. Country values come from the region part of a culture name such as "es-ES", and
 * are empty when there is none. Location queries resolve ILocationService on each call and read
 * fields of its current location.
 */
using System.Globalization;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Services
{
    public static class LocalizeService
    {

        private static ILocalize localizeService = DependencyService.Get<ILocalize>();

        public static void InitCultureInfo()
        {
            // Puts the culture chosen by the platform into the text resources; it is meant to run
            // before localized strings are read.
            TextResources.Culture = localizeService.InitCultureInfo();
        }

        public static CultureInfo GetCurrentCultureInfo()
        {
            return localizeService.GetCurrentCultureInfo();
        }

        public static string GetLocale()
        {
            return localizeService.GetCurrentCultureInfo().Name;
        }

        public static string GetLanguage()
        {
            return localizeService.GetCurrentCultureInfo().TwoLetterISOLanguageName;
        }

        public static string GetCountry()
        {
            // Splits the culture name on '-': "es-ES" gives "ES", and "es" has one part and gives
            // an empty string.
            string[] locale = localizeService.GetCurrentCultureInfo().Name.Split('-');
            return locale.Length > 1 ? locale[1] : string.Empty;
        }

        /// <summary>
        /// The current language in the ISO form the portals take, language_COUNTRY: "es-ES" gives
        /// "es_ES"; a culture without region gives the language alone ("es").
        /// </summary>
        public static string GetLanguageISOFormat()
        {
            var country = GetCountry();
            return string.IsNullOrEmpty(country) ? GetLanguage() : GetLanguage() + "_" + country;
        }

        public static void SetCurrentCultureInfo(CultureInfo cultureInfo, bool automatic)
        {
            // The resource culture is updated first, then the platform is told of the choice and
            // whether it was made automatically.
            TextResources.Culture = cultureInfo;
            localizeService.SetCurrentCultureInfo(cultureInfo, automatic);
        }

        public static void InitLocation()
        {
            ILocationService locationService = DependencyService.Get<ILocationService>();
            locationService.Init();
        }

        public static Location GetCurrentLocation()
        {
            ILocationService locationService = DependencyService.Get<ILocationService>();
            return locationService.GetCurrentLocation();
        }

        public static string GetDomain()
        {
            ILocationService locationService = DependencyService.Get<ILocationService>();
            return locationService.GetCurrentLocation().Domain;
        }

        public static bool IsBaiduApp()
        {
            ILocationService locationService = DependencyService.Get<ILocationService>();
            return locationService.GetCurrentLocation().IsBaiduApp;
        }

        public static CultureInfo GetCurrentCultureDevice()
        {
            return localizeService.GetCurrentCultureDevice();
        }

        public static string GetCountryDevice()
        {
            // Works like GetCountry but reads the device culture rather than the current app
            // culture, so the two can differ after SetCurrentCultureInfo.
            string[] locale = localizeService.GetCurrentCultureDevice().Name.Split('-');
            return locale.Length > 1 ? locale[1] : string.Empty;
        }
    }
}
