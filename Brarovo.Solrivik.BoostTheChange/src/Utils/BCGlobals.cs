/*
 * Holds app-wide static state: the loaded category page, the accepted site languages and the
 * current site language.
 */
using Brarovo.Solrivik.BoostTheChange.Model;

namespace Brarovo.Solrivik.BoostTheChange.Utils
{
    public static class BCGlobals
    {
        public static CategoryPageItem CategoryPageItem { get; set; }

        public static BCSiteLanguageItem SiteAcceptedLanguages { get; set; }
        
        public static string SiteLanguage { get; set; }

    }
}
