/*
 * Lists the selectable app languages and applies the user's choice. GetLanguagesAvailables checks
 * whether a manual language is stored in preferences and builds the list with an automatic entry
 * first. SelectedLanguageHandler then applies SelectedLanguage through ChangeLanguage and resets
 * cached and user data before returning to the root page.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Model.Language;
using Brarovo.Solrivik.Utils;
using Brarovo.Solrivik.Services;

namespace Brarovo.Solrivik.ViewModels
{
    public partial class LanguageViewModel : BaseViewModel
    {
        IGecoUserService gecoUserService = DependencyService.Get<IGecoUserService>();
        IAlbeVioService albeVioService = DependencyService.Get<IAlbeVioService>();

        public const string ListLanguagesPropertyName = "ListLanguages";
        public static readonly string AUTOMATIC = "automatic";

        private ObservableCollection<LanguageItem> listLanguages;

        /// <summary>
        /// Holds en-US until GetLanguagesAvailables overwrites it with either the automatic marker
        /// or the current locale.
        /// </summary>
        private string selectedLanguage = "en-US";

        public ObservableCollection<LanguageItem> ListLanguages
        {
            get => listLanguages;
            set => SetProperty(ref listLanguages, value, ListLanguagesPropertyName);
        }

        public string SelectedLanguage
        {
            get => selectedLanguage;
            set => SetProperty(ref selectedLanguage, value);
        }

        public LanguageViewModel() : base(null)
        {}

        public void GetLanguagesAvailables()
        {
            SelectedLanguage = GetLanguageSelected();
            ListLanguages = new ObservableCollection<LanguageItem>(GetLanguages());
            // The automatic entry is placed at index 0 and is flagged as selected when no manual
            // language key is stored.
            ListLanguages.Insert(0, new LanguageItem(AUTOMATIC, SelectedLanguage == AUTOMATIC));
        }

        public string GetLanguageSelected()
        {
            // Only the presence of the MANUAL_LANGUAGE key decides the answer. Its stored value is
            // not read here; the locale comes from LocalizeService.
            if (PreferencesServiceFacade.ContainsKey(PreferencesServiceFacade.Enviroment, PreferencesKeys.MANUAL_LANGUAGE))
            {
                return LocalizeService.GetLocale();
            }

            return AUTOMATIC;
        }

        public void ChangeLanguage(string locale)
        {
            System.Globalization.CultureInfo cultureInfo;
            bool isAutomatic = false;

            // Choosing automatic removes the manual key and follows the device culture. Any other
            // value must be a culture name that CultureInfo accepts, or a CultureNotFoundException
            // is thrown. A null locale throws on Equals.
            if (locale.Equals(AUTOMATIC))
            {
                PreferencesServiceFacade.RemoveKey(PreferencesServiceFacade.Enviroment, PreferencesKeys.MANUAL_LANGUAGE);
                cultureInfo = LocalizeService.GetCurrentCultureDevice();
                isAutomatic = true;
            }
            else
            {
                cultureInfo = new System.Globalization.CultureInfo(locale);
            }

            LocalizeService.SetCurrentCultureInfo(cultureInfo, isAutomatic);
            gecoUserService.SetAppLanguage(cultureInfo.ToString());
            App.CurrentApp.UpdateResources(cultureInfo);
        }

        public void SelectedLanguageHandler()
        {
            ChangeLanguage(SelectedLanguage);

            // ChangeLanguage has already run synchronously. The task-returning calls from here on
            // are started without being awaited, so cache clearing, the user reload and navigation
            // to the root may overlap.
            App.CurrentApp.ClearBlobCache().ConfigureAwait(false);

            Facades.Rebind();

            //Reload User
            Facades.Get<IInetGecoUserService>().ReloadGecoUserAsync().ConfigureAwait(false);

            //Reload AlbeVio
            albeVioService.CleanStoredData();

            App.CurrentApp.GoToRootAsync(false).ConfigureAwait(false);
        }
    }
}
