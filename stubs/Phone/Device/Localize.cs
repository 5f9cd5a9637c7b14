// Stand-in for the Android head's Localization/Localize.cs: the app's culture (the manual choice kept in the
// preferences, else the one set this session, else the phone's locale mapped to an available one).
using System.Globalization;
using System.Threading;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;

namespace Solrivik.Phone.Droid
{
    /// <summary>
    /// Picks the app culture in this order: a saved manual language, then the culture set this
    /// session, then the device locale mapped to an available one, with en-US as the fallback.
    /// InitCultureInfo applies the result to the current thread.
    /// </summary>
    public class Localize : ILocalize
    {
        CultureInfo currentCultureInfo;

        public CultureInfo InitCultureInfo()
        {
            currentCultureInfo = GetCurrentCultureInfo();
            Thread.CurrentThread.CurrentCulture = currentCultureInfo;
            Thread.CurrentThread.CurrentUICulture = currentCultureInfo;
            return currentCultureInfo;
        }

        public CultureInfo GetCurrentCultureInfo()
        {
            if (PreferencesServiceFacade.ContainsKey(PreferencesServiceFacade.Enviroment, PreferencesKeys.MANUAL_LANGUAGE))
            {
                return new CultureInfo(PreferencesServiceFacade.GetKey<string>(PreferencesServiceFacade.Enviroment, PreferencesKeys.MANUAL_LANGUAGE));
            }
            if (currentCultureInfo != null)
            {
                return currentCultureInfo;
            }
            return GetCurrentCultureDevice();
        }

        public void SetCurrentCultureInfo(CultureInfo cultureInfo, bool automatic)
        {
            if (cultureInfo != null)
            {
                Thread.CurrentThread.CurrentCulture = cultureInfo;
                Thread.CurrentThread.CurrentUICulture = cultureInfo;
                currentCultureInfo = cultureInfo;
                if (!automatic)
                {
                    PreferencesServiceFacade.SetKey(PreferencesServiceFacade.Enviroment, PreferencesKeys.MANUAL_LANGUAGE, cultureInfo.Name);
                }
            }
        }

        public CultureInfo GetCurrentCultureDevice()
        {
            var locale = LocalizeUtils.GetAvailableLocale(Phone.Current?.Locale);
            CultureInfoUtils.TryGetCultureInfo(locale, new CultureInfo("en-US"), out var result);
            return result;
        }
    }
}
