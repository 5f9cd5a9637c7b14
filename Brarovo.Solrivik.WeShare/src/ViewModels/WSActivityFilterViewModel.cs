using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.WeShare.Model;
using Brarovo.Solrivik.WeShare.Service;
using Brarovo.Solrivik.WeShare.Service.Model;
using Brarovo.Solrivik.WeShare.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.ViewModels
{
    /// <summary>
    /// The filter of an activity search: the meeting point and how far from it, keywords,
    /// categories, languages (for language activities), attendees and dates. Apply hands the
    /// terms back to the results page, which keeps this instance between visits.
    /// </summary>
    public class WSActivityFilterViewModel : WSBaseViewModel
    {
        private readonly IActivityService activityService = DependencyService.Get<IActivityService>();
        private readonly Action<ActivityFilterTerms> onApply;
        private readonly bool isOnline;

        private Place originPlace;
        private string originSearchText;
        private float distance = 15;
        private string keyWords;
        private string attendees = "1";
        private DateTime? startDate;
        private DateTime? endDate;
        private List<SubcategoryItem> categories;
        private List<LanguageItem> languages;
        private bool isLanguagesVisible;

        public Place OriginPlace
        {
            get => originPlace;
            set => SetProperty(ref originPlace, value);
        }

        public string OriginSearchText
        {
            get => originSearchText;
            set => SetProperty(ref originSearchText, value);
        }

        /// <summary>
        /// Set when the search text was filled from the current location or from the last terms,
        /// so the text change it causes is not taken as typing.
        /// </summary>
        public bool IsSetCurrentLocation { get; set; }

        public bool IsLoadData { get; set; }

        public bool IsOnline => isOnline;

        /// <summary>
        /// Kilometres around the meeting point, e.g. 15.
        /// </summary>
        public float Distance
        {
            get => distance;
            set => SetProperty(ref distance, value);
        }

        public string KeyWords
        {
            get => keyWords;
            set => SetProperty(ref keyWords, value);
        }

        /// <summary>
        /// The places the activity must still have free, as typed; not a number counts as 1.
        /// </summary>
        public string Attendees
        {
            get => attendees;
            set => SetProperty(ref attendees, value);
        }

        public DateTime? StartDate
        {
            get => startDate;
            set => SetProperty(ref startDate, value);
        }

        public DateTime? EndDate
        {
            get => endDate;
            set => SetProperty(ref endDate, value);
        }

        public DateTime MinDate => DateTime.Today;

        public List<SubcategoryItem> Categories
        {
            get => categories;
            set => SetProperty(ref categories, value);
        }

        public List<LanguageItem> Languages
        {
            get => languages;
            set => SetProperty(ref languages, value);
        }

        /// <summary>
        /// The languages show while the language category is chosen.
        /// </summary>
        public bool IsLanguagesVisible
        {
            get => isLanguagesVisible;
            set => SetProperty(ref isLanguagesVisible, value);
        }

        public ICommand OnSelectCategoryCommand { get; }
        public ICommand OnApplyButtonClickCommand { get; }

        public WSActivityFilterViewModel(string originSearchText, Place originPlace, SubcategoryItem subcategory, bool isOnline, Action<ActivityFilterTerms> onApply)
        {
            this.onApply = onApply;
            this.isOnline = isOnline;
            IsLoadData = originPlace != null;
            OriginSearchText = originSearchText;
            OriginPlace = originPlace;

            OnSelectCategoryCommand = new Command<SubcategoryItem>(item => UpdateLanguagesVisibility());
            OnApplyButtonClickCommand = new Command(OnApplyButtonClickCommandHandler);

            LoadCategoriesAsync(subcategory).ConfigureAwait(false);
        }

        private async Task LoadCategoriesAsync(SubcategoryItem subcategory)
        {
            try
            {
                var categoryFields = await activityService.GetCategoryFieldsAsync(ConfigurationFacade.Configuration.WeShare["activityCategoryId"].ToString());
                Categories = categoryFields.Subcategories?.Select(x => new SubcategoryItem(x) { IsChecked = x.Key == subcategory?.Key }).ToList();
                Languages = categoryFields.Fields?.FirstOrDefault(x => x.Key == "languages")?.Options?.Select(x => new LanguageItem { Key = x.Key, Name = x.Name.ToString() }).ToList();
                UpdateLanguagesVisibility();
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private void UpdateLanguagesVisibility()
        {
            var languageCategoryId = ConfigurationFacade.Configuration.WeShare["languageCategoryId"].ToString();
            IsLanguagesVisible = Categories?.Any(x => x.IsChecked && x.DefaultText == languageCategoryId) ?? false;
        }

        /// <summary>
        /// The terms of the search: a MAP filter around the meeting point (a CHECK on "online" for
        /// online activities), a DATE filter on the start when both dates are set and a COMBO
        /// filter on the chosen languages.
        /// </summary>
        public ActivityFilterTerms CreateFilterTerms()
        {
            var filters = new List<AdvertisementFieldFilter>();
            if (isOnline)
            {
                filters.Add(new AdvertisementFieldFilter { Type = "CHECK", Key = "online", Value = true });
            }
            else if (OriginPlace != null)
            {
                filters.Add(FilterUtils.AddCoordinateFilter("location", OriginPlace, Distance.ToString(CultureInfo.InvariantCulture)));
            }
            if (StartDate.HasValue && EndDate.HasValue)
            {
                filters.Add(new AdvertisementFieldFilter
                {
                    Type = "DATE",
                    Key = "startDate",
                    Value = new AdvertisementDateTimeFieldFilter
                    {
                        FromDate = GenericUtils.GetDateTimeMiliseconds(StartDate.Value.Date).ToString(),
                        ToDate = GenericUtils.GetDateTimeMiliseconds(EndDate.Value.Date.AddDays(1)).ToString()
                    }
                });
            }
            var languageKeys = IsLanguagesVisible ? Languages?.Where(x => x.IsChecked).Select(x => x.Key).ToArray() : null;
            if (languageKeys.IsNotNullOrEmpty())
            {
                filters.Add(new AdvertisementFieldFilter { Type = "COMBO", Key = "languages", Value = languageKeys });
            }

            int.TryParse(Attendees, out int attendeesNumber);
            var subcategoryKeys = Categories?.Where(x => x.IsChecked).Select(x => x.Key).ToArray();

            return new ActivityFilterTerms(filters, KeyWords, Distance, Math.Max(1, attendeesNumber), subcategoryKeys.IsNotNullOrEmpty() ? subcategoryKeys : null,
                                           OriginalPlace: OriginPlace, isOnline: isOnline, languages: languageKeys, originSearchText: OriginSearchText);
        }

        private void OnApplyButtonClickCommandHandler()
        {
            onApply?.Invoke(CreateFilterTerms());
            PopAsync().ConfigureAwait(false);
        }
    }
}
