/*
 * Chooses a supported locale for a requested code such as "es-ES", using language settings read
 * from the configuration. GetAvailableLocale splits the code on '-' into language and country,
 * then falls back in this order: a configured Chinese variant chosen by country, the exact code if
 * listed, the first listed locale with the same language, the first with the same country, and
 * finally the preferred language. Each helper deserializes the JSON list of available keys again
 * on every call.
 */
using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.Comun.Services;
using Newtonsoft.Json;
using System;

namespace Brarovo.Solrivik.Comun.Utils
{
    public static class LocalizeUtils
    {
        public static string GetAvailableLocale(string locale)
        {
            // Default result, kept when locale is blank or no fallback matches.
            string localeAvailable = ConfigurationFacade.Configuration.Language["preferredLanguage"].ToString();
            if (!string.IsNullOrWhiteSpace(locale)) {
                var languageLocale = locale.Split('-');
                var language = languageLocale[0];
                var country = string.Empty;
                if (languageLocale.Length>1) {
                    country = languageLocale[1];
                }

                // Chinese is handled before the exact-match check, so even a listed Chinese code
                // is replaced by the traditional or simplified setting.
                if (language.Equals(ConfigurationFacade.Configuration.Language["chineseLanguage"].ToString()))
                {
                    localeAvailable=GetLocaleChinese(country);
                }
                else if (!IsAvailableLocale(locale))
                {
                    // Example: with "es-ES" and "en-GB" listed, "es-MX" is not listed and returns
                    // "es-ES"; "ca-ES" finds no "ca" language and falls to the country lookup,
                    // also giving "es-ES".
                    var localeByLanguage = GetAvailableLocaleByLanguage(language);
                    if (!string.IsNullOrWhiteSpace(localeByLanguage))
                    {
                        localeAvailable = localeByLanguage;
                    }
                    else
                    {
                        var localeByCountry = GetAvailableLocaleByCountry(country);
                        if (!string.IsNullOrWhiteSpace(localeByCountry))
                        {
                            localeAvailable = localeByCountry;
                        }
                    }
                }
                else
                {
                    localeAvailable = locale;
                }
            }
            return localeAvailable;
        }

        public static List<string> GetAvailableLocales()
        {
            return JsonConvert.DeserializeObject<List<string>>(ConfigurationFacade.Configuration.Language["availableLanguageKeys"].ToString());
        }

        public static bool IsAvailableLocale(string locale)
        {
            return GetAvailableLocales().Contains(locale);
        }

        public static string GetAvailableLocaleByLanguage(string language)
        {
            return GetAvailableLocales().Find(l => l.Split('-')[0].Equals(language));
        }

        public static string GetAvailableLocaleByCountry(string country)
        {
            // Every listed key must contain '-', otherwise the [1] index throws.
            return GetAvailableLocales().Find(l => l.Split('-')[1].Equals(country));
        }

        public static string GetLocaleChinese(string country)
        {
            // Country is upper-cased before matching, so "tw" and "TW" match alike; a request with
            // no country passes an empty string.
            if (JsonConvert.DeserializeObject<List<string>>(ConfigurationFacade.Configuration.Language["chineseLanguagesTraditional"].ToString()).Contains(country.ToUpper()))
            {
                return ConfigurationFacade.Configuration.Language["chineseTraditional"].ToString();
            }
            else
            {
                return ConfigurationFacade.Configuration.Language["chineseSimplified"].ToString();
            }
        }

        public static bool IsPortugalPortuguseLanguage()
        {
            // True only when the country, lower-cased, is exactly "pt".
            var location = LocalizeService.GetCountry().ToLower();
            return location.Equals("pt");
        }
    }
}
