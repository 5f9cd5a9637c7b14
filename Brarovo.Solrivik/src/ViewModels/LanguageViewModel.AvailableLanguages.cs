/*
 * Builds the language entries of LanguageViewModel from the available locales, marking the one
 * equal to SelectedLanguage.
 */
using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Model.Language;

namespace Brarovo.Solrivik.ViewModels
{
    public partial class LanguageViewModel
    {
        /// <summary>
        /// The app's languages (language.availableLanguageKeys), the chosen one marked.
        /// </summary>
        IEnumerable<LanguageItem> GetLanguages()
        {
            // Deferred: SelectedLanguage is read each time the result is enumerated, not when this
            // method runs.
            return LocalizeUtils.GetAvailableLocales().Select(locale => new LanguageItem(locale, locale == SelectedLanguage));
        }
    }
}
