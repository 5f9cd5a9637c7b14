/*
 * Searches the stores of a chosen chain and country, with an optional term, and lists the results
 * page by page. Chains come at once from the brandIds array of the public configuration; countries
 * load asynchronously from the user service. SearchAsync starts a new result object and loads the
 * first page, and ItemAppearingCommand loads further pages when the last listed store appears;
 * both share LoadMoreAsync, guarded by IsBusy and canLoadMore. Phone and location commands hand
 * non-empty values to the platform for a call or a map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    /// <summary>
    /// The public store finder (route /public/aboutus/stores): a chain and a country (both
    /// required) and an optional search term; search lists the stores found, a page at a time as
    /// the list scrolls. A store's phone calls it; its "see map" opens its position on the map.
    /// </summary>
    public class PublicStoresViewModel : BaseViewModel
    {
        /// <summary>
        /// Size of each GetStoresAsync request and the threshold that ends paging.
        /// </summary>
        const int PAGE_SIZE = 20;

        readonly IPublicLandingService publicLandingService = DependencyService.Get<IPublicLandingService>();
        readonly IUserService userService = DependencyService.Get<IUserService>();

        IList<PublicBrandItem> brandIdList;
        PublicBrandItem selectedBrand;
        IList<Country> countries;
        Country selectedCountry;
        string searchTerm;
        bool isSummited;
        bool noResults;
        /// <summary>
        /// Starts false, so no page loads until a search sets it.
        /// </summary>
        bool canLoadMore;
        /// <summary>
        /// An instance exists from the start so the bindings have an object before the first
        /// search.
        /// </summary>
        PublicStorePageItem storePageItem = new PublicStorePageItem();

        public PublicStoresViewModel() : base(null)
        {
            Title = TextResources.inet_publicLanding_brarovo_world_title;
            SearchCommand = new Command(() => SearchAsync().ConfigureAwait(false));
            ItemAppearingCommand = new Command<object>(item =>
            {
                // Compares by reference with the last loaded store, so only reaching the end of
                // the list asks for more.
                if (item != null && item == StorePageItem.StoreList.LastOrDefault())
                {
                    LoadMoreAsync().ConfigureAwait(false);
                }
            });
            PhoneNumberCommand = new Command<string>(phone =>
            {
                if (!string.IsNullOrEmpty(phone))
                {
                    PlatformService.MakeCall(phone);
                }
            });
            LocationCommand = new Command<string>(location =>
            {
                if (!string.IsNullOrEmpty(location))
                {
                    PlatformService.OpenMap(location, null);
                }
            });

            // The brandIds entry must be present and be a JSON array of chain items; otherwise
            // this line throws during construction.
            BrandIdList = ((JArray)ConfigurationFacade.Configuration.Public["brandIds"]).ToObject<List<PublicBrandItem>>();
            // Not awaited; a failure is logged and leaves Countries null.
            LoadCountriesAsync().ConfigureAwait(false);
        }

        public ICommand SearchCommand { get; }

        public ICommand ItemAppearingCommand { get; }

        public ICommand PhoneNumberCommand { get; }

        public ICommand LocationCommand { get; }

        /// <summary>
        /// Stores can be shown on the map.
        /// </summary>
        public bool MapVisible => true;

        public IList<PublicBrandItem> BrandIdList
        {
            get => brandIdList;
            set => SetProperty(ref brandIdList, value);
        }

        public PublicBrandItem SelectedBrand
        {
            get => selectedBrand;
            set => SetProperty(ref selectedBrand, value);
        }

        public IList<Country> Countries
        {
            get => countries;
            set => SetProperty(ref countries, value);
        }

        public Country SelectedCountry
        {
            get => selectedCountry;
            set => SetProperty(ref selectedCountry, value);
        }

        public string SearchTerm
        {
            get => searchTerm;
            set => SetProperty(ref searchTerm, value);
        }

        /// <summary>
        /// Set by search; the pickers' triggers then mark a missing chain or country.
        /// </summary>
        public bool IsSummited
        {
            get => isSummited;
            set => SetProperty(ref isSummited, value);
        }

        public bool NoResults
        {
            get => noResults;
            set => SetProperty(ref noResults, value);
        }

        public PublicStorePageItem StorePageItem
        {
            get => storePageItem;
            set => SetProperty(ref storePageItem, value);
        }

        async Task LoadCountriesAsync()
        {
            try
            {
                Countries = await userService.GetAllCountriesAsync();
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        async Task SearchAsync()
        {
            // Set before the checks, so a search with a chain or country missing still shows the
            // markings.
            IsSummited = true;
            // A search while a page is loading is ignored, so results of two searches are never
            // mixed.
            if (SelectedBrand == null || SelectedCountry == null || IsBusy)
            {
                return;
            }

            // A new result object empties the list and resets the offset to 0; earlier results are
            // gone even if the new request fails.
            StorePageItem = new PublicStorePageItem();
            canLoadMore = true;
            await LoadMoreAsync();
            // Judged on the first page only; since LoadMoreAsync swallows errors, a failed search
            // also shows as no results.
            NoResults = StorePageItem.StoreList.Count == 0;
        }

        async Task LoadMoreAsync()
        {
            if (IsBusy || !canLoadMore)
            {
                return;
            }

            IsBusy = true;
            try
            {
                // The offset is the number of stores already listed, e.g. 20 after one full page.
                // The term is trimmed, and a null term is sent as an empty string.
                var page = await publicLandingService.GetStoresAsync(SelectedBrand.Id, SelectedCountry.CountryId, SearchTerm?.Trim() ?? string.Empty, StorePageItem.StoreList.Count, PAGE_SIZE);
                foreach (var store in page?.StoreList ?? Enumerable.Empty<PublicStore>())
                {
                    StorePageItem.StoreList.Add(new PublicStoreItem(store));
                }
                // The server's total as text, not the count loaded; a null page makes it null.
                StorePageItem.TotalStores = page?.Total.ToString();
                // Fewer than PAGE_SIZE stores, or a null page or list, ends paging, e.g. 13 stores
                // stop it.
                canLoadMore = page?.StoreList?.Count == PAGE_SIZE;
            }
            catch (Exception e)
            {
                log.WriteLine(e);
                // An error also stops paging until a new search sets canLoadMore again.
                canLoadMore = false;
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
