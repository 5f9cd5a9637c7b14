/*
 * Describes one selectable language: its locale code, whether it is selected, and a display name
 * read from TextResources.
 */
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Model.Language
{
    public class LanguageItem : ObservableObject
    {
        private string locale;
        public string Locale
        {
            get => locale;
            set => SetProperty(ref locale, value);
        }

        private string languageName;
        public string LanguageName
        {
            get => languageName;
            set => SetProperty(ref languageName, value);
        }

        private bool isSelected;
        public bool IsSelected
        {
            get => isSelected;
            set => SetProperty(ref isSelected, value);
        }

        public LanguageItem(string locale, bool isSelected)
        {
            Locale = locale;
            IsSelected = isSelected;
            var textResourcesManager = TextResources.ResourceManager;
            // Resource keys use underscores, so a locale "es-ES" looks up "es_ES";
            // ResourceManager.GetString yields null when no such key exists.
            var localeCopyWithCorrectFormat = locale.Replace("-", "_");
            LanguageName = textResourcesManager.GetString(localeCopyWithCorrectFormat);
            // The "automatic" entry takes its name from TextResources.automatic instead of the
            // locale lookup.
            if (locale == "automatic")
            {
                LanguageName = TextResources.automatic;
            }
        }
    }
}
