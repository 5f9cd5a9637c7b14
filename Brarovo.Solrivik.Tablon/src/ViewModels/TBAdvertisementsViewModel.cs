/*
 * Shows a list of ads one page at a time, taken from the advertisement service. The list supports
 * favorites, done-deal toggling, removal and a filter screen. InitializeAsync loads the countries,
 * then the category filter fields, then the first page. GetNextAdvertisementsPageAsync is the
 * single fetch path: it requests the page held in AdvertisementsPaging, moves the page number
 * forward, maps the results to items and fills in country names for user paging. The first page
 * and any reload replace the whole collection, while further pages are appended. Appending is
 * triggered from the view through LastItemAppearingCommand and guarded by a flag against
 * overlapping fetches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using DLToolkit.Forms.Controls;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Tablon.Model;
using Brarovo.Solrivik.Tablon.Pages;
using Brarovo.Solrivik.Tablon.Service;
using Brarovo.Solrivik.Tablon.Service.Model;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Tablon.ViewModels
{
    public class TBAdvertisementsViewModel : TBBaseViewModel
    {
        #region Constantes.

        #region Properties

        public const string AdvertisementItemsPropertyName = "AdvertisementItems";

        public const string CategoryNameProperty = "CategoryName";

        public const string ListCountriesPropertyName = "ListCountries";

        public const string IsFavsListProperty = "IsFavsList";

        public const string FavoriteCommandPropertyName = "FavoriteCommand";

        public const string UnFavoriteCommandPropertyName = "UnFavoriteCommand";

        public const string LastItemAppearingCommandPropertyName = "LastItemAppearingCommand";

        public const string OpenMenuCommandPropertyName = "OpenMenuCommand";

        public const string OpenFilterCommandPropertyName = "OpenFilterCommand";

        #endregion

        #endregion
        #region Eventos.

        #endregion
        #region Campos privados.

        private readonly IAdvertisementService advertisementService = DependencyService.Get<IAdvertisementService>();
        private readonly ITablonConfigurationService tablonConfigurationService = DependencyService.Get<ITablonConfigurationService>();

        private TBFilterAdvertisementsPage filterAdvertisementsPage;
        private TBFilterAdvertisementsViewModel filterAdvertisementsViewModel;

        /// <summary>
        /// Set before the background fetch starts and cleared in its continuation, so repeated
        /// last-item events while a page is loading are ignored.
        /// </summary>
        private volatile bool isLoadingMoreAdvertisements;

        #endregion
        #region Propiedades.

        public AdvertisementsPaging AdvertisementsPaging { get; private set; }

        /// <summary>
        /// The page fetched most recently; its LastPage value decides whether more pages are
        /// requested. It is null before the first fetch and while a reload after removal is
        /// running.
        /// </summary>
        public AdvertisementPage CurrentAdvertisementPage { get; private set; }

        private RangeEnabledObservableCollection<AdvertisementItem> advertisementItems;
        public RangeEnabledObservableCollection<AdvertisementItem> AdvertisementItems
        {
            get { return this.advertisementItems; }
            set { SetProperty(ref this.advertisementItems, value, AdvertisementItemsPropertyName); }
        }

        private string categoryName;
        public string CategoryName
        {
            get { return this.categoryName; }
            set { SetProperty(ref this.categoryName, value, CategoryNameProperty); }
        }

        private IList<Country> listCountries;
        public IList<Country> ListCountries
        {
            get { return this.listCountries; }
            set { SetProperty(ref this.listCountries, value, ListCountriesPropertyName); }
        }

        private bool isFavsList;
        public bool IsFavsList
        {
            get { return this.isFavsList; }
            set { SetProperty(ref this.isFavsList, value, IsFavsListProperty); }
        }

        private CategoryFieldsItem categoryFieldsItem;
        public CategoryFieldsItem CategoryFieldsItem
        {
            get { return this.categoryFieldsItem; }
            set { SetProperty(ref this.categoryFieldsItem, value, nameof(CategoryFieldsItem)); }
        }

        private ICommand favoriteCommand;
        public ICommand FavoriteCommand
        {
            get { return this.favoriteCommand; }
            set { SetProperty(ref this.favoriteCommand, value, FavoriteCommandPropertyName); }
        }

        private ICommand unFavoriteCommand;
        public ICommand UnFavoriteCommand
        {
            get { return this.unFavoriteCommand; }
            set { SetProperty(ref this.unFavoriteCommand, value, UnFavoriteCommandPropertyName); }
        }

        private ICommand lastItemAppearingCommand;
        public ICommand LastItemAppearingCommand
        {
            get { return this.lastItemAppearingCommand; }
            set { SetProperty(ref this.lastItemAppearingCommand, value, LastItemAppearingCommandPropertyName); }
        }

        private ICommand openMenuCommand;
        public ICommand OpenMenuCommand
        {
            get { return this.openMenuCommand; }
            set { SetProperty(ref this.openMenuCommand, value, OpenMenuCommandPropertyName); }
        }

        private ICommand openFilterCommand;
        public ICommand OpenFilterCommand
        {
            get { return this.openFilterCommand; }
            set { SetProperty(ref this.openFilterCommand, value, OpenFilterCommandPropertyName); }
        }

        #endregion
        #region Constructor.

        /// <summary>
        /// Creates the empty collection and the commands; the public constructor chains here.
        /// </summary>
        protected TBAdvertisementsViewModel()
        {
            this.AdvertisementItems = new RangeEnabledObservableCollection<AdvertisementItem>();
            this.FavoriteCommand = new Command<string>(Favorite);
            this.UnFavoriteCommand = new Command<string>(UnFavorite);
            this.LastItemAppearingCommand = new Command(LoadMoreAdvertisements);
            this.OpenMenuCommand = new Command(OpenMenu);
            this.OpenFilterCommand = new Command(OpenFilter);
        }

        /// <summary>
        /// advertisementsPaging must not be null, since its category name is read at once.
        /// </summary>
        public TBAdvertisementsViewModel(AdvertisementsPaging advertisementsPaging, bool isFavsList = false) : this()
        {
            this.AdvertisementsPaging = advertisementsPaging;
            this.CategoryName = advertisementsPaging.CategoryName;
            this.IsFavsList = isFavsList;
        }

        #region Metodos privados.

        /// <summary>
        /// Needs ListCountries to be loaded first to fill in names. An ad whose country Id matches
        /// no country, or any ad while ListCountries is not loaded, gets no country name.
        /// </summary>
        private IEnumerable<AdvertisementItem> SetCountryForAdvertisements(IEnumerable<AdvertisementItem> rows)
        {
            // Copying into a list matters because rows is a lazy Select that builds new items each
            // time it is enumerated. Without the copy, the country names set here would be lost
            // when the caller enumerated the rows again.
            IList<AdvertisementItem> adVerItemToReturn = new List<AdvertisementItem>();
            foreach (var adItem in rows)
            {
                var country = listCountries?.FirstOrDefault(x => x.Id.Equals(adItem.CountryId));
                adItem.CountryName = country?.DescriptionTranslate;
                adVerItemToReturn.Add(adItem);

            }
            return adVerItemToReturn;
        }

        public async Task<bool> CheckLocationPermissions()
        {
            // Only Android asks the platform service; every other platform returns true without a
            // check.
            return (Device.RuntimePlatform != Device.Android) || await PlatformService.CheckLocationPermissions();
        }

		public async Task<AdvertisementItem> GetAdvertisementItem(string advertisementId)
		{
			var item = await advertisementService.GetAdvertisementAsync(advertisementId, null);
			return new AdvertisementItem(item);
		}

		/// <summary>
		/// The filter is written into the paging before the page is reset and fetched, so the first
		/// request already uses the new criteria.
		/// </summary>
		public async Task ReloadAdvertisementsAsync(CategoryFieldsItem categoryFieldsItem)
        {
			this.CategoryFieldsItem = categoryFieldsItem;
			this.CategoryFieldsItem.UpdateAdvertisementsPaging(this.AdvertisementsPaging);
			this.AdvertisementItems.Clear();
			this.AdvertisementsPaging.ResetPaging();
			await SetAdvertisementsAsync();
		}

		private async Task SetAdvertisementsAsync()
        {
			IEnumerable<AdvertisementItem> newItems = await GetNextAdvertisementsPageAsync();
			if (newItems != null)
			{
				// Assigns a new collection rather than adding to the old one, so bindings receive
				// a property change. A null result leaves the current list in place.
				this.AdvertisementItems = new RangeEnabledObservableCollection<AdvertisementItem>(newItems);
			}
		}

        private async Task<IEnumerable<AdvertisementItem>> GetNextAdvertisementsPageAsync()
        {
			// The page number moves forward only after the request returns: starting at page 1,
			// this call gets page 1 and leaves the request on page 2.
			this.CurrentAdvertisementPage = await advertisementService.GetAdvertisementsAsync(this.AdvertisementsPaging, this.AdvertisementsPaging.CreateServiceConfiguration());
            this.AdvertisementsPaging.PageRequest.IncrementPage();
			IEnumerable<AdvertisementItem> rows = this.CurrentAdvertisementPage.Results.Select(x => new AdvertisementItem(x));
            
			// Compares the exact runtime type, so only AdvertisementsUserPaging itself gets
			// country names, not types derived from it.
			if (this.AdvertisementsPaging.GetType() == typeof(AdvertisementsUserPaging))
                return SetCountryForAdvertisements(rows);

			return rows;
        }


		/// <summary>
		/// A null LastPage counts as not last, so paging continues. A page must have been fetched
		/// before this is called.
		/// </summary>
		public async Task LoadMoreResultsAdvertisementsAsync()
		{
            // The fetch raises the page number itself, and the new rows are added to the list.
            if (!this.CurrentAdvertisementPage.LastPage.GetValueOrDefault())
            {
                IEnumerable<AdvertisementItem> newItems = await GetNextAdvertisementsPageAsync();
                if (newItems != null)
                    this.AdvertisementItems.AddRange(newItems);
            }
		}

		/// <summary>
		/// The local flag flips only after the service call completes; if the call throws, DoneDeal
		/// keeps its old value.
		/// </summary>
		public async Task AdvertisementDoneDealAsync(AdvertisementItem advertisement)
		{
			if (advertisement.DoneDeal)
				await advertisementService.SetUnDoneDeal(advertisement.Id);
			else
				await advertisementService.SetDoneDeal(advertisement.Id);

			advertisement.DoneDeal = !advertisement.DoneDeal;
		}

		/// <summary>
		/// After removal the list is rebuilt from the first page, not patched locally, so the
		/// paging and the shown rows stay consistent with the server.
		/// </summary>
		public async Task AdvertisementRemoveAsync(AdvertisementItem advertisement)
		{
			await advertisementService.RemoveAdvertisement(advertisement.Id);

			// Reload.
			this.AdvertisementItems = new RangeEnabledObservableCollection<AdvertisementItem>();
			this.CurrentAdvertisementPage = null;
			this.AdvertisementsPaging.PageRequest.ResetPage();
			await SetAdvertisementsAsync();
		}

		public async Task<Service.Model.Advertisement> GetAdvertisementDetail(string advertisementId)
		{
			return await advertisementService.GetAdvertisementAsync(advertisementId, null);
		}

		/// <summary>
		/// The icon is updated before the service call: marking a favorite hides it. If the call
		/// throws, the catch sets the opposite value again.
		/// </summary>
		private void UpdateFavoriteStatus(string advertisementId, bool favorite)
		{
			AdvertisementItem advertisement = this.AdvertisementItems.FirstOrDefault(x => x.Id == advertisementId);
			if(advertisement != null)
			{
				try
				{
					advertisement.FavoriteIconVisible = !favorite;
					if (favorite)
                        advertisementService.SetFavorite(advertisementId);
                    else
                        advertisementService.SetUnfavorite(advertisementId);
				}
				catch
				{
					advertisement.FavoriteIconVisible = favorite;
				}
			}
		}

		/// <summary>
		/// Runs on the UI thread, because the icon property and the collection are bound to the view.
		/// </summary>
		private void Favorite(string id)
		{
			// Runs on the UI thread, because the icon property and the collection are bound to the
			// view.
			Device.BeginInvokeOnMainThread(() =>
			{
				UpdateFavoriteStatus(id, true);
			});
		}

		private void UnFavorite(string id)
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				UpdateFavoriteStatus(id, false);
			});
		}

        /// <summary>
        /// Bound to the view's last-item event, which can fire many times while scrolling; the flag
        /// lets only one fetch run at a time.
        /// </summary>
        private void LoadMoreAdvertisements()
        {
            if (this.isLoadingMoreAdvertisements)
                return;
            this.isLoadingMoreAdvertisements = true;
            // The fetch runs on the thread pool, and only the AddRange is posted back to the UI
            // thread, because the collection is bound to the view.
            Task.Run(async () =>
            {
                if (!this.CurrentAdvertisementPage.LastPage.GetValueOrDefault())
                {
                    IEnumerable<AdvertisementItem> newItems = await GetNextAdvertisementsPageAsync();
                    if (newItems != null && newItems.Any())
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            this.AdvertisementItems.AddRange(newItems);
                        });
                }
            }).ContinueWith(t => this.isLoadingMoreAdvertisements = false);
        }
        



        /// <summary>
        /// Assumes the current root page is a FlyoutPage and opens its menu.
        /// </summary>
        private void OpenMenu()
        {
            ((FlyoutPage)TBRootPage.CurrentRootPage).IsPresented = true;
        }

        private void OpenFilter()
        {
            // The filter stays closed until InitializeAsync has created CategoryFieldsItem.
            if (this.CategoryFieldsItem == null)
            {
                return;
            }

            // Each opening creates a fresh filter view model and page. The filter edits its own
            // copy of the fields, and OnSearch receives the result.
            this.filterAdvertisementsViewModel = new TBFilterAdvertisementsViewModel(this.CategoryFieldsItem);
            this.filterAdvertisementsViewModel.OnSearch += OnSearch;
            this.filterAdvertisementsPage = new TBFilterAdvertisementsPage() { BindingContext = this.filterAdvertisementsViewModel };

            Navigation.PushAsync(this.filterAdvertisementsPage).ConfigureAwait(false);
		}

		private void OnSearch(object sender, CategoryFieldsItem categoryFields)
        {
            // Unsubscribes first, so a filter view model that is no longer used does not trigger
            // further reloads. The reload then runs without being awaited.
            this.filterAdvertisementsViewModel.OnSearch -= OnSearch;
			ReloadAdvertisementsAsync(categoryFields).ConfigureAwait(false);
		}

        #endregion
		
		public void Initialize()
		{
			// Fire-and-forget, so the caller does not wait for the countries or the first page.
			InitializeAsync().ConfigureAwait(false);
		}

        /// <summary>
        /// Countries load first, so that user-paging rows on the first page get country names. The
        /// filter fields are created before the fetch.
        /// </summary>
        public async Task InitializeAsync()
        {
            this.ListCountries = await tablonConfigurationService.GetAllCountriesAsync(null);
            this.CategoryFieldsItem = await CategoryFieldsItem.Create(this.AdvertisementsPaging, this.IsFavsList);
            await SetAdvertisementsAsync();
        }
		#endregion
	}
}
