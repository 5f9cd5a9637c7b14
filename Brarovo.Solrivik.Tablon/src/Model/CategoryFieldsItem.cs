/*
 * Holds the state of an advertisement search form: combo filters for action type, country and
 * subcategory, a keyword text filter, the category-specific filters and a price range. Create
 * fetches category fields, countries, the country to use and its price range, then the private
 * constructor builds the filters and puts a select placeholder at the top of each option list.
 * When the country changes, UpdateRangePrice reloads the range, and UpdateAdvertisementsPaging
 * writes the form back into the paging filter used for the query. Clean resets the filters to
 * their initial values, and Clone copies the category filters deeply.
 */
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Tablon.Factory;
using Brarovo.Solrivik.Tablon.Service;
using Brarovo.Solrivik.Tablon.Service.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Tablon.Model
{
    public class CategoryFieldsItem : ObservableObject, ICleanable
    {
        /// <summary>
        /// Resolved through DependencyService when the instance is created; only UpdateRangePrice
        /// uses it.
        /// </summary>
        private readonly IAdvertisementService advertisementService = DependencyService.Get<IAdvertisementService>();
        private bool isFavorites;
        private string idCategory;
        private string categoryName;
        private FilterItemBase actionFilter;
        private FilterItemBase subcategoriesFilter;
        private FilterItemBase countryFilter;
        private ObservableCollection<FilterItemBase> filters;
        private RangePriceItem rangePrice;
        private FilterItemBase keywordFilter;

        public bool IsFavorites { get => isFavorites; set => SetProperty(ref isFavorites, value, nameof(IsFavorites)); }

        public string IdCategory { get => idCategory; set => SetProperty(ref idCategory, value, nameof(IdCategory)); }

        public string CategoryName { get => categoryName; set => SetProperty(ref categoryName, value, nameof(CategoryName)); }

        public FilterItemBase ActionFilter { get => actionFilter; set => SetProperty(ref actionFilter, value, nameof(ActionFilter)); }

        public FilterItemBase SubcategoriesFilter { get => subcategoriesFilter; set => SetProperty(ref subcategoriesFilter, value, nameof(SubcategoriesFilter)); }

        public FilterItemBase CountryFilter { get => countryFilter; set => SetProperty(ref countryFilter, value, nameof(CountryFilter)); }

        public ObservableCollection<FilterItemBase> Filters { get => filters; set => SetProperty(ref filters, value, nameof(Filters)); }

        public RangePriceItem RangePrice { get => rangePrice; set => SetProperty(ref rangePrice, value, nameof(RangePrice)); }

        public FilterItemBase KeywordFilter { get => keywordFilter; set => SetProperty(ref keywordFilter, value, nameof(KeywordFilter)); }

        /// <summary>
        /// Leaves every filter null, so UpdateRangePrice and UpdateAdvertisementsPaging need an
        /// instance built by Create.
        /// </summary>
        public CategoryFieldsItem()
        {
        }

        private CategoryFieldsItem(CategoryFields categoryFields,
                                   RangePrice rangePrice,
                                   IList<Country> countries,
                                   string currentIdCountry,
                                   string keyword,
                                   bool isFavorites)
        {
            IsFavorites = isFavorites;

            // Each combo gets the select placeholder inserted at index 0 after the factory has
            // built it, so the placeholder sits ahead of the factory's options.
            ActionFilter = FilterItemFactory.CreateFilterComboItem(TextResources.tda_advertisement_filter_type,
                                                                   ActionItemFactory.Create(),
                                                                   string.Empty);
            AddDefaultOption(ActionFilter);

            var options = countries.Select(c => new OptionItem(c.Id, c.Description.ToString())).ToList();
            // In favorites mode the placeholder's empty key is passed as the starting value
            // instead of currentIdCountry.
            CountryFilter = FilterItemFactory.CreateFilterComboItem(TextResources.tda_advertisement_country,
                                                                    options,
                                                                    IsFavorites ? OptionItem.OptionItemSelect.Key : currentIdCountry);
            AddDefaultOption(CountryFilter);

            KeywordFilter = FilterItemFactory.CreateFilterTextItem(TextResources.tda_advertisement_filter_keywords,
                                                                   keyword);

            // Favorites get no price range. Otherwise the range fetched in Create is wrapped, and
            // a missing range gives an item whose bounds are all zero.
            RangePrice = IsFavorites ? null : new RangePriceItem(rangePrice);

            if (categoryFields != null)
            {
                IdCategory = categoryFields.Id;
                CategoryName = categoryFields.Name.ToString();

                if (categoryFields.Filters != null)
                {
                    Filters = new ObservableCollection<FilterItemBase>(
                        FilterItemFactory.Create(categoryFields.Filters.ToList()));

                    // Only filters that carry options get the placeholder, because text filters
                    // have no option list and inserting into a null Options would throw.
                    var filtersWithValues = Filters.Where(f => f.Options != null && f.Options.Any()).ToList();
                    filtersWithValues.ForEach(f => AddDefaultOption(f));
                }

                if (categoryFields.Subcategories != null)
                {
                    SubcategoriesFilter = FilterItemFactory.CreateFilterComboItem(
                                                               TextResources.tda_advertisement_filter_subcategory,
                                                               categoryFields.Subcategories.Select(c => new OptionItem(c)).ToList(),
                                                               string.Empty);
                    AddDefaultOption(SubcategoriesFilter);
                }
            }
        }

        /// <summary>
        /// Inserts a freshly built select placeholder at the head of the filter's options; Options
        /// must not be null.
        /// </summary>
        private void AddDefaultOption(FilterItemBase filterItemBase)
            => filterItemBase.Options.Insert(0, OptionItem.OptionItemSelect);

        /// <summary>
        /// Reloads the price range for the selected country and the current category. When the
        /// country combo is back on the placeholder, matched by key and text through
        /// OptionItem.Equals, the range is dropped so no price filter is sent. This needs
        /// CountryFilter and its SelectedOption to be set.
        /// </summary>
        public async Task UpdateRangePrice()
        {
            if (countryFilter.SelectedOption.Equals(OptionItem.OptionItemSelect))
            {
                RangePrice = null;
            }
            else
            {
                var rangePrice = await advertisementService.GetRangePriceAsync(countryFilter.SelectedOption.Key, IdCategory, isFavorites, false);
                RangePrice = new RangePriceItem(rangePrice);
            }
        }

        /// <summary>
        /// Writes the form into the paging filter in place. The optional fields are cleared first
        /// so a value from an earlier search doesn't survive once its filter is empty; each is then
        /// set only when the form holds a non-empty value. IdCountry is always overwritten, even
        /// with an empty key, and IdCategory is left alone. A null paging object is ignored.
        /// </summary>
        public void UpdateAdvertisementsPaging(AdvertisementsPaging advertisementPaging)
        {
            if (advertisementPaging != null)
            {
                advertisementPaging.Filter.Keywords = null;
                advertisementPaging.Filter.PriceFrom = null;
                advertisementPaging.Filter.PriceTo = null;
                advertisementPaging.Filter.Type = null;
                advertisementPaging.Filter.SubcategoryKey = null;
                advertisementPaging.Filter.AdvertisementFieldFilters = null;


                if (!string.IsNullOrEmpty(KeywordFilter.UrlValue))
                {
                    advertisementPaging.Filter.Keywords = KeywordFilter.UrlValue;
                }

                if (!string.IsNullOrEmpty(ActionFilter.UrlValue))
                {
                    advertisementPaging.Filter.Type = ActionFilter.UrlValue;
                }

                advertisementPaging.Filter.IdCountry = CountryFilter.UrlValue;

                if (!string.IsNullOrEmpty(SubcategoriesFilter?.UrlValue))
                {
                    advertisementPaging.Filter.SubcategoryKey = SubcategoriesFilter?.UrlValue;
                }

                // Prices are sent only after the user moved a bound, and they are floored, so 12.7
                // to 500.9 becomes 12 to 500.
                if (RangePrice != null && RangePrice.HasBeenModified())
                {
                    advertisementPaging.Filter.PriceFrom = (int)Math.Floor(RangePrice.CurrentMinimum);
                    advertisementPaging.Filter.PriceTo = (int)Math.Floor(RangePrice.CurrentMaximum);
                }

                if (Filters != null)
                {
                    // Unselected combos carry the placeholder's empty key and empty text filters
                    // have empty text, so both drop out here; only filters with a real value are
                    // sent.
                    advertisementPaging.Filter.AdvertisementFieldFilters = new List<AdvertisementFieldFilter>(
                        Filters.Where(f => f.SelectedOption != null && !string.IsNullOrEmpty(f.UrlValue))
                           .Select(f => new AdvertisementFieldFilter
                           {
                               Key = f.Key,
                               Type = f.Type,
                               Value = f.UrlValue
                           }));
                }
            }
        }

        /// <summary>
        /// Rebuilds Filters from a clone of each filter, so the copy's category filters can be
        /// edited without changing this instance. The other filter properties are not rebuilt here.
        /// </summary>
        public override ObservableObject Clone()
        {
            var item = (CategoryFieldsItem)base.Clone();
            if (Filters != null)
            {
                item.Filters = new ObservableCollection<FilterItemBase>();
                foreach (var filter in Filters)
                {
                    item.Filters.Add((FilterItemBase)filter.Clone());
                }
            }
            return item;
        }

        /// <summary>
        /// Uses reflection so every property whose value is ICleanable, such as the four filter
        /// properties and RangePrice, is reset without naming them. Filters is a collection rather
        /// than an ICleanable, so its items are cleaned one by one afterwards.
        /// </summary>
        public void Clean()
        {
            CleanProperties(GetType().GetRuntimeProperties());

            if (Filters != null)
                foreach (var filter in Filters)
                    filter.Clean();
        }

        private void CleanProperties(IEnumerable<System.Reflection.PropertyInfo> properties)
        {
            if (properties == null)
            {
                return;
            }

            foreach (var pInfo in properties)
            {
                (pInfo.GetValue(this) as ICleanable)?.Clean();
            }
        }

        /// <summary>
        /// Loads what the form needs in this order: category fields (only when the paging filter
        /// names a category), then all countries, then the country to use, then the price range for
        /// that country and category. The range depends on the country, so the country must be
        /// resolved first. Missing keywords become an empty string.
        /// </summary>
        public static async Task<CategoryFieldsItem> Create(AdvertisementsPaging advertisementsPaging,
                                                            bool isFavorites)
        {
            CategoryFields categoryFields = null;
            if (advertisementsPaging != null && !string.IsNullOrEmpty(advertisementsPaging.Filter.IdCategory))
            {
                categoryFields = await DependencyService.Get<IAdvertisementService>().GetCategoryFieldsAsync(advertisementsPaging.Filter.IdCategory, false);
            }

            // The null is cast to ServiceConfiguration to pick that overload of
            // GetAllCountriesAsync.
            var countries = await DependencyService.Get<ITablonConfigurationService>()
                                                   .GetAllCountriesAsync((ServiceConfiguration)null);

            string currentCountry = await GetIdCountry(advertisementsPaging);

            var rangePrice = await DependencyService.Get<IAdvertisementService>()
                                                    .GetRangePriceAsync(currentCountry,
                                                                        advertisementsPaging?.Filter?.IdCategory,
                                                                        isFavorites,
                                                                        false);

            return new CategoryFieldsItem(categoryFields,
                                          rangePrice,
                                          countries,
                                          currentCountry,
                                          advertisementsPaging?.Filter?.Keywords ?? string.Empty,
                                          isFavorites);
        }

        /// <summary>
        /// Takes the country from the paging filter. If none is set, it falls back to the country
        /// in the current user's data from IUserService.
        /// </summary>
        private static async Task<string> GetIdCountry(AdvertisementsPaging advertisementsPaging)
        {
            var idCountry = advertisementsPaging?.Filter?.IdCountry;
            if (string.IsNullOrEmpty(idCountry))
            {
                idCountry = (await DependencyService.Get<IUserService>()
                                                    .GetUserDataAsync(false, true)).Country.Id;
            }

            return idCountry;
        }
    }
}
