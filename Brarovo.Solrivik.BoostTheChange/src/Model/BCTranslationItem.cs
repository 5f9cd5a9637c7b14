using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.BoostTheChange.Model
{
    /// <summary>
    /// Translations of content fields into one locale. TranslatedList holds the translated
    /// values in the order of the service answer; Translation keeps the answer itself.
    /// </summary>
    public class BCTranslationItem : ObservableObject
    {
        private IList<BCTranslationQL> translation;
        private List<string> translatedList;

        public IList<BCTranslationQL> Translation
        {
            get { return translation; }
            set { SetProperty(ref translation, value); }
        }

        public List<string> TranslatedList
        {
            get { return translatedList; }
            set { SetProperty(ref translatedList, value); }
        }

        /// <summary>
        /// With multiplePaths false only the first path answered is read (one field, maybe with
        /// several values); with true every path is read in turn.
        /// </summary>
        public BCTranslationItem(IList<BCTranslationQL> translations, string locale, bool multiplePaths = false)
        {
            Translation = translations;
            var paths = multiplePaths ? translations : translations?.Take(1);
            TranslatedList = paths?.Where(path => path?.Translation != null)
                                  .SelectMany(path => path.Translation)
                                  .Select(field => field?.Values?.FirstOrDefault(value => value.Key == locale)?.Value)
                                  .Where(value => value != null)
                                  .ToList();
        }
    }
}
