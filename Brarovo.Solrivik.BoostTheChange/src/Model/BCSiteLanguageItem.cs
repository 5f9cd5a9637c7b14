using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.BoostTheChange.Model
{
    /// <summary>
    /// The languages the site accepts contents in, and its default one.
    /// </summary>
    public class BCSiteLanguageItem : ObservableObject
    {
        private string defaultLanguage;
        private List<string> languages;

        public string DefaultLanguage
        {
            get { return defaultLanguage; }
            set { SetProperty(ref defaultLanguage, value); }
        }

        public List<string> Languages
        {
            get { return languages; }
            set { SetProperty(ref languages, value); }
        }

        public BCSiteLanguageItem(BCSite site)
        {
            DefaultLanguage = site?.DefaultLanguage;
            Languages = site?.Languages?.ToList() ?? new List<string>();
        }

        /// <summary>
        /// The given locale ("es_ES") when the site accepts it, else the site's default language.
        /// </summary>
        public string GetLanguage(string locale)
        {
            return Languages.Contains(locale) ? locale : DefaultLanguage;
        }
    }
}
