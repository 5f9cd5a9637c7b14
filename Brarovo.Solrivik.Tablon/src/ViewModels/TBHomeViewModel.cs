/*
 * Drives the home screen of advertisements. It loads a random welcome image and the first page of
 * advertisements at the same time, then starts the configuration lookups, and appends further
 * pages as the last visible item appears. Paging state lives in AdvertisementsPaging and
 * CurrentAdvertisementPage, which GetNextAdvertisementsPageAsync reads and advances. The pulling
 * flag lets only one incremental load run at a time, while a refresh resets paging and replaces
 * the list. Favorite toggles, navigation to detail, search and posting are exposed as commands
 * bound from the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Tablon.Factory;
using Brarovo.Solrivik.Tablon.Model;
using Brarovo.Solrivik.Tablon.Pages;
using Brarovo.Solrivik.Tablon.Service;
using Brarovo.Solrivik.Tablon.Service.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Tablon.ViewModels
{
    public class TBHomeViewModel : TBBaseViewModel
    {
        #region Private Variables

        private readonly ITablonConfigurationService configurationService =
            DependencyService.Get<ITablonConfigurationService>();
        private readonly IAdvertisementService advertisementService =
            DependencyService.Get<IAdvertisementService>();

        private RangeEnabledObservableCollection<AdvertisementItem> advertisementItems;
        private string welcomeImage;
        private int columnsCount;
        private bool isRefreshing;
        /// <summary>
        /// Guard flag for PullAdvertisementsAsync: 0 when idle, 1 while a page load is in flight.
        /// It is an int so Interlocked can swap it atomically.
        /// </summary>
        private int pullingAdvertisements;

        #endregion
        #region Public properties
        

        public RangeEnabledObservableCollection<AdvertisementItem> AdvertisementItems
        {
            get => advertisementItems;
            set => SetProperty(ref advertisementItems, value);
        }

        public string WelcomeImage
        {
            get => welcomeImage;
            set => SetProperty(ref welcomeImage, value);
        }

        public int ColumnsCount
        {
            get => columnsCount;
            set => SetProperty(ref columnsCount, value);
        }

        public bool IsRefreshing
        {
            get => isRefreshing;
            set => SetProperty(ref isRefreshing, value);
        }

        /// <summary>
        /// Last page returned by the service. Its LastPage flag stops further loads, and
        /// RefreshAsync sets it back to null.
        /// </summary>
        public AdvertisementPage CurrentAdvertisementPage { get; private set; }
        public AdvertisementsPaging AdvertisementsPaging { get; private set; }

        #endregion

        #region Commands

        public ICommand FavoriteCommand { get => favoriteCommand; set => SetProperty(ref favoriteCommand, value); }
        public ICommand UnFavoriteCommand { get => unFavoriteCommand; set => SetProperty(ref unFavoriteCommand, value); }
        public ICommand LastItemAppearingCommand { get => lastItemAppearingCommand; set => SetProperty(ref lastItemAppearingCommand, value); }
        public ICommand AdvertisementTappedCommand { get => advertisementTappedCommand; set => SetProperty(ref advertisementTappedCommand, value); }
        public ICommand SearchCommand { get => searchCommand; set => SetProperty(ref searchCommand, value); }

        public ICommand PostCommand { get => postCommand; set => SetProperty(ref postCommand, value); }
        public ICommand RefreshCommand { get; }

        private ICommand favoriteCommand;
        private ICommand unFavoriteCommand;
        private ICommand lastItemAppearingCommand;
        private ICommand advertisementTappedCommand;
        private ICommand searchCommand;
        private ICommand postCommand;

        #endregion

        #region Constructors

        public TBHomeViewModel(AdvertisementsPaging advertisementsPaging)
        {
            AdvertisementsPaging = advertisementsPaging;

            AdvertisementItems = new RangeEnabledObservableCollection<AdvertisementItem>();
            // Grid width is three columns on tablets and two on phones and every other idiom.
            ColumnsCount = Device.Idiom == TargetIdiom.Tablet ? 3 : 2;
            FavoriteCommand = new Command<string>(Favorite);
            UnFavoriteCommand = new Command<string>(UnFavorite);
            LastItemAppearingCommand = new Command(PullAdvertisements);
            AdvertisementTappedCommand = new Command<string>(NavigateToDetail);
            SearchCommand = new Command(SearchCommandHandler);
            PostCommand = new Command(PostCommandHandler);
            RefreshCommand = new Command(RefreshCommandHandler);
        }


        #endregion

        #region Initialize

        public async Task InitializeHomeAsync()
        {
            // Both tasks are started before either is awaited, so the welcome image and the first
            // advertisement page load at the same time.
            var loadWelcomeTask = LoadWelcomeImageAsync().ConfigureAwait(false);
            var pullAdvertisementsTask = PullAdvertisementsAsync().ConfigureAwait(false);
            await loadWelcomeTask;
            await pullAdvertisementsTask;
            // The configuration lookups start only after both loads finish, on a thread-pool
            // thread.
            await Task.Run(() => { LoadConfigurationAsync(); });
        }

        /// <summary>
        /// Issues the six lookup calls with the cache-use and cache-invalidation flags set, without
        /// awaiting them, so the method returns before the results arrive and does not read them.
        /// </summary>
        public void LoadConfigurationAsync()
        {
            var serviceConfiguration = new ServiceConfiguration
            {
                UseCache = true,
                InvalidateCache = true
            };

            configurationService.GetAllCountriesAsync(serviceConfiguration);
            configurationService.GetAllCurrenciesAsync(serviceConfiguration);
            configurationService.GetAvailableLanguagesAsync(serviceConfiguration);
            configurationService.GetWelcomeConfigurationAsync(serviceConfiguration);
            advertisementService.GetAllCategoriesAsync(serviceConfiguration);
            advertisementService.GetAdvertisementTypesAsync(serviceConfiguration);
        }

        public async Task LoadWelcomeImageAsync()
        {
            try
            {
                var welcome = await configurationService.GetWelcomeConfigurationAsync().ConfigureAwait(false);
                if (welcome != null && welcome.ImagesMobile.IsNotNullOrEmpty())
                {
                    var random = new Random();
                    // Picks one image uniformly: with three entries Next(3) yields 0, 1 or 2, and
                    // the service turns the chosen entry into a URL.
                    WelcomeImage = configurationService.GetWelcomeImageURL(welcome.ImagesMobile.ElementAt(random.Next(welcome.ImagesMobile.Count())));
                }
            }
            catch (Exception e)
            {
                // On failure WelcomeImage is left unchanged and the error is only logged.
                log.WriteLine(e);
            }
        }

        #endregion

        #region Get advertisements

        public async Task<IEnumerable<AdvertisementItem>> GetNextAdvertisementsPageAsync()
        {
            // Returns null once the previous page was marked last, which PullAdvertisementsAsync
            // treats as nothing to add.
            if (this.AdvertisementsPaging != null && this.CurrentAdvertisementPage != null && this.CurrentAdvertisementPage.LastPage == true)
                return null;

            var advertisementsPage = await this.advertisementService.GetAdvertisementsAsync(this.AdvertisementsPaging, this.AdvertisementsPaging.CreateServiceConfiguration()).ConfigureAwait(false);
            this.CurrentAdvertisementPage = advertisementsPage;
            // The page number advances after each fetch, so the next call requests the following
            // page; ResetPaging in RefreshAsync starts over from the beginning.
            this.AdvertisementsPaging.PageRequest?.IncrementPage();

            // Null when the page or its results are missing. The Select is deferred, so
            // AdvertisementItem objects are built only when the caller enumerates the sequence.
            return this.CurrentAdvertisementPage?.Results?.Select(x => new AdvertisementItem(x));
        }


        public async Task<AdvertisementItem> GetAdvertisementItem(string advertisementId)
        {
            var advertisement = await advertisementService.GetAdvertisementAsync(advertisementId);
            return new AdvertisementItem(advertisement);
        }

        #endregion

        #region Favorites

        private void UpdateFavoriteStatus(string advertisementId, bool favorite)
        {
            // An id that is not in the list is ignored, so no service call is made for it.
            var currentAdvertisment = AdvertisementItems.FirstOrDefault(x => x.Id == advertisementId);
            if (currentAdvertisment != null)
            {
                try
                {
                    // Flips the icon before the service call so the view reacts at once; marking
                    // as favorite hides the favorite icon.
                    currentAdvertisment.FavoriteIconVisible = !favorite;

                    if (favorite)
                    {
                        advertisementService.SetFavorite(advertisementId);
                    }
                    else
                    {
                        advertisementService.SetUnfavorite(advertisementId);
                    }
                }
                catch
                {
                    // Restores the previous icon state if the service call throws.
                    currentAdvertisment.FavoriteIconVisible = favorite;
                }
            }
        }

        private void Favorite(string id)
        {
            // Runs on the UI thread, because the icon property and the collection are bound to the view.
            Device.BeginInvokeOnMainThread(() => UpdateFavoriteStatus(id, true));
        }

        private void UnFavorite(string id)
        {
            // Runs on the UI thread for the same reason as Favorite.
            Device.BeginInvokeOnMainThread(() => UpdateFavoriteStatus(id, false));
        }

        #endregion

        #region Load methods

        private void PullAdvertisements()
        {
            // Starts the load without waiting for it; errors are logged inside
            // PullAdvertisementsAsync.
            PullAdvertisementsAsync().ConfigureAwait(false);
        }

        private async Task PullAdvertisementsAsync()
        {
            // Only the caller that swaps 0 to 1 proceeds. If the last item appears again while a
            // page is loading, the second call returns at once.
            if (Interlocked.CompareExchange(ref pullingAdvertisements, 1, 0) != 0)
                return;

            try
            {
                var newItems = await GetNextAdvertisementsPageAsync();

                if (newItems != null && newItems.Any())
                {
                    // The collection is bound to the view, so items are added on the main thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        AdvertisementItems.AddRange(newItems);
                    });
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
            finally
            {
                // Reset in finally so a failed load does not block later pulls.
                Interlocked.Exchange(ref pullingAdvertisements, 0);
            }
        }

        private async Task RefreshAsync()
        {
            try
            {
                IsRefreshing = true;
                // Clearing the current page lets GetNextAdvertisementsPageAsync fetch again even
                // after the last page had been reached.
                CurrentAdvertisementPage = null;
                AdvertisementsPaging?.ResetPaging();
                var newItems = await GetNextAdvertisementsPageAsync();

                // A null or empty first page keeps the existing list. Otherwise the whole
                // collection is replaced rather than appended to.
                if (newItems.IsNotNullOrEmpty())
                {
                    AdvertisementItems = new RangeEnabledObservableCollection<AdvertisementItem>(newItems);
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
            finally
            {
                // Cleared in finally so the refresh indicator stops even when the load fails.
                IsRefreshing = false;
            }
        }
        #endregion

        #region Private methods
        public void NavigateToDetail(string advertisementId)
        {
            NavigateToDetailAsync(advertisementId).ConfigureAwait(false);
        }

        private async Task NavigateToDetailAsync(string advertisementId)
        {
            try
            {
                
                // The details page receives the current page, the paging state and the full list.
                // It also gets the tapped item, which is the first one whose Id matches, or null
                // if none does.
                await Navigation.PushAsync(
                    PageFactory.CreateAdvertisementDetailsPage(CurrentAdvertisementPage, AdvertisementsPaging, AdvertisementItems.FirstOrDefault(a => advertisementId.Equals(a.Id)), AdvertisementItems));
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        public void SearchCommandHandler()
        {
            // Opens search with an empty initial query.
            Navigation.PushAsync(new TBSearchPage { BindingContext = new TBSearchViewModel(string.Empty) });
        }

        public void PostCommandHandler()
        {
            Navigation.PushAsync(new TBSelectCategoryPage { BindingContext = new TBSelectCategoryViewModel() });
        }

        private void RefreshCommandHandler()
        {
            // Starts the refresh without waiting for it; RefreshAsync catches and logs its own
            // errors.
            RefreshAsync().ConfigureAwait(false);
        }
        #endregion
    }
}
