/*
 * Backs a screen with a header, a paged list of cities ordered by the device's position and a
 * paged list of articles, all fetched through ITravelInService. The constructor wires the bindable
 * commands and starts an initial load without awaiting it. The header, cities and articles load
 * concurrently, then the section category is fetched. The two request fields keep the paging state
 * that the load-more commands advance, and a full reload or refresh replaces them. Every load and
 * navigation catches and logs its own exceptions, so a failure leaves the previous bound value in
 * place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Xamarin.Forms;
using static Brarovo.Solrivik.Comun.Services.ConfigurationFacade;

namespace Brarovo.Solrivik.ViewModels
{
    public class TravelInViewModel : BaseViewModel, IFriendlyUrl
    {
        public string FriendlyUrl { get; set; }

        /// <summary>
        /// Resolved once, when the view model is built, through the Xamarin.Forms
        /// DependencyService.
        /// </summary>
        private readonly ITravelInService travelInService = DependencyService.Get<ITravelInService>();
        /// <summary>
        /// Current paging state for cities; LoadCitiesAsync replaces it, and LoadMoreCitiesAsync
        /// advances it.
        /// </summary>
        private TravelInCitiesRequest citiesRequest;
        private TravelInArticlesRequest articleRequest;
        /// <summary>
        /// Set when a load-more request throws, so the next load-more asks for the same page
        /// instead of the following one.
        /// </summary>
        private bool retryCitiesPage;
        private bool retryArticlesPage;

        private bool isRefreshing;

        public bool IsRefreshing
        {
            get => isRefreshing;
            set => SetProperty(ref isRefreshing, value);
        }

        private TravelInHeaderItem headerItem;

        public TravelInHeaderItem HeaderItem
        {
            get => headerItem;
            set => SetProperty(ref headerItem, value);
        }

        private TravelInCityPageItem travelInCityPageItem;

        public TravelInCityPageItem TravelInCityPageItem
        {
            get => travelInCityPageItem;
            set => SetProperty(ref travelInCityPageItem, value);
        }

        private TravelInArticlePageItem travelInArticlePageItem;

        public TravelInArticlePageItem TravelInArticlePageItem
        {
            get => travelInArticlePageItem;
            set => SetProperty(ref travelInArticlePageItem, value);
        }

        public ICommand OnArticleTappedCommand { get; }
        public ICommand LoadMoreArticlesCommand { get; }
        public ICommand CityTapCommand { get; }
        public ICommand LoadMoreCitiesCommand { get; }
        public ICommand RefreshCommand { get; }

        public TravelInViewModel() : base(null)
        {
            OnArticleTappedCommand = new Command<TravelInArticleItem>(OnArticleTappedCommandHandler);
            LoadMoreArticlesCommand = new Command(LoadMoreArticlesCommandHandler);
            CityTapCommand = new Command<TravelInCityItem>(CityTapCommandHandler);
            LoadMoreCitiesCommand = new Command(LoadMoreCitiesCommandHandler);
            RefreshCommand = new Command(RefreshCommandHandler);
            // Started without awaiting, so the constructor returns before any data arrives;
            // bindings update as each property is set.
            InitializePageAsync().ConfigureAwait(false);
        }

        private async Task InitializePageAsync()
        {
            // The three sources are independent, so they are requested in parallel; the section
            // category is fetched only after all three have finished.
            await Task.WhenAll(LoadHeaderAsync(), LoadCitiesAsync(), LoadArticlesAsync());
            await Task.WhenAll(LoadTravelInSectionsAsync());
        }

        /// <summary>
        /// Performs the same steps as the initial load and is used by the pull-to-refresh path.
        /// </summary>
        private async Task RefreshDataPageAsync()
        {
            await Task.WhenAll(LoadHeaderAsync(), LoadCitiesAsync(), LoadArticlesAsync());
            await Task.WhenAll(LoadTravelInSectionsAsync());
        }

        private async Task LoadHeaderAsync()
        {
            try
            {
                var request = new TravelInHeaderRequest();
                var contentHeader = await travelInService.GetHeaderAsync(request);
                if (contentHeader != null)
                {
                    // Only the first content entry feeds the header; if Content is null or empty,
                    // the item is built from null.
                    HeaderItem = new TravelInHeaderItem(contentHeader.Content?.FirstOrDefault());
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Without permission or a position, the request keeps latitude 0, longitude 0 and the
        /// fixed distance of 1000000.
        /// </summary>
        private async Task LoadCitiesAsync()
        {
            try
            {
                var hasPermissions = await LocationPermissionsIsGrantedAsync();

                float latitude = 0;
                float longitude = 0;
                float distance = 1000000;

                if (hasPermissions)
                {
                    _ = CrossGeolocator.Current;
                    var position = await GetCurrentPositionAsync();
                    if (position != null)
                    {
                        latitude = (float)position.Latitude;
                        longitude = (float)position.Longitude;
                    }
                }

                // A new request and a cleared retry flag make a refresh restart city paging from
                // the request's initial page.
                citiesRequest = new TravelInCitiesRequest(latitude, longitude, distance);
                retryCitiesPage = false;
                var contentCities = await travelInService.GetCitiesAsync(citiesRequest);
                // Replaces the whole city list, so items appended by earlier load-more calls are
                // dropped.
                TravelInCityPageItem = new TravelInCityPageItem(contentCities, citiesRequest.Count);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task LoadArticlesAsync()
        {
            try
            {
                // A null argument builds the default article request; as with cities, this
                // restarts article paging.
                articleRequest = new TravelInArticlesRequest(null);
                retryArticlesPage = false;
                var contentArticles = await travelInService.GetArticlesAsync(articleRequest);
                TravelInArticlePageItem = new TravelInArticlePageItem(contentArticles, articleRequest.Count);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task LoadMoreArticlesAsync()
        {
            try
            {
                // Nothing is fetched before the first load has produced a page item, or once it
                // reports no more items.
                if (TravelInArticlePageItem != null && TravelInArticlePageItem.HasMoreItems)
                {
                    // The page is advanced before the call; if the call throws, the next
                    // load-more requests the same page again.
                    if (!retryArticlesPage)
                    {
                        articleRequest.IncrementPage();
                    }
                    retryArticlesPage = false;
                    var contentArticlesPage = await travelInService.GetArticlesAsync(articleRequest);
                    TravelInArticlePageItem.Add(contentArticlesPage, articleRequest.Count);
                }
            }
            catch (Exception ex)
            {
                // Example: page 2 throws here, so the flag is set; the next load-more skips the
                // increment and requests page 2 again.
                retryArticlesPage = true;
                log.WriteLine(ex);
            }
        }

        private async Task LoadMoreCitiesAsync()
        {
            try
            {
                if (TravelInCityPageItem != null && TravelInCityPageItem.HasMoreItems)
                {
                    // Same ordering as articles: a failed request is retried on the next
                    // load-more.
                    if (!retryCitiesPage)
                    {
                        citiesRequest.IncrementPage();
                    }
                    retryCitiesPage = false;
                    var contentCitiesPage = await travelInService.GetCitiesAsync(citiesRequest);
                    TravelInCityPageItem.Add(contentCitiesPage, citiesRequest.Count);
                }
            }
            catch (Exception ex)
            {
                retryCitiesPage = true;
                log.WriteLine(ex);
            }
        }

        private async Task LoadTravelInSectionsAsync()
        {
            try
            {
                // Configuration.TravelIn must be a Dictionary<string, object> whose
                // "sectionCategoryId" value is a string; otherwise the cast or lookup throws and
                // is logged. The returned value is not stored in this class.
                await travelInService.GetCategoryAsync(new TravelInCategoryRequest((string)((Dictionary<string, object>)Configuration.TravelIn)["sectionCategoryId"]), false);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Each load catches its own exceptions, so the refresh indicator is cleared once the
        /// reload completes.
        /// </summary>
        private async Task RefreshDataAsync()
        {
            IsRefreshing = true;
            await RefreshDataPageAsync();
            IsRefreshing = false;
        }

        private async Task NavigateToCityDetailAsync(TravelInCityItem item)
        {
            if (item == null)
            {
                return;
            }
            try
            {
                // The city page is titled with the tapped city's name and receives this view
                // model's FriendlyUrl.
                await Navigation.PushAsync(new Brarovo.Solrivik.Pages.TravelInCityPage
                {
                    BindingContext = new TravelInCityViewModel(item)
                    {
                        Title = item.Name,
                        FriendlyUrl = this.FriendlyUrl,
                    }
                });
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task NavigateToArticleDetailAsync(TravelInArticleItem item)
        {
            if (item == null)
            {
                return;
            }
            try
            {
                // Unlike the city page, the article page reuses this view model's Title rather
                // than the article's.
                await Navigation.PushAsync(new TravelInArticlePage
                {
                    BindingContext = new TravelInArticleViewModel(item)
                    {
                        Title = this.Title,
                        FriendlyUrl = this.FriendlyUrl,
                    }
                });
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Returns true immediately if permission is already granted; otherwise the result of
        /// PlatformService.CheckLocationPermissions decides.
        /// </summary>
        private async Task<bool> LocationPermissionsIsGrantedAsync()
        {
            var hasPermission = await PlatformService.LocationPermissionsIsGrantedAsync();
            if (hasPermission)
            {
                return true;
            }

            var newPermissions = false;
            if (!hasPermission)
            {
                newPermissions = await PlatformService.CheckLocationPermissions();
            }

            return newPermissions;
        }

        /// <summary>
        /// Returns null when no position can be found or an exception occurs; LoadCitiesAsync then
        /// keeps its 0,0 defaults.
        /// </summary>
        private async Task<Position> GetCurrentPositionAsync()
        {
            Position position = null;
            try
            {
                var locator = CrossGeolocator.Current;
                // Plugin.Geolocator takes this value in metres, so a coarse fix is enough here.
                locator.DesiredAccuracy = 10000;
                // A cached fix is preferred, so no new fix is requested when one is available.
                position = await locator.GetLastKnownLocationAsync();

                if (position != null)
                {
                    return position;
                }

                if (!locator.IsGeolocationAvailable || !locator.IsGeolocationEnabled)
                {
                    return null;
                }

                // A fresh fix is requested only when no cached fix exists and geolocation is both
                // available and enabled, and it waits at most five seconds.
                position = await locator.GetPositionAsync(TimeSpan.FromSeconds(5), null, true);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }

            return position;
        }

        /// <summary>
        /// Command actions return void, so each handler starts its task without awaiting it; the
        /// task logs its own exceptions.
        /// </summary>
        private void OnArticleTappedCommandHandler(TravelInArticleItem travelInArticleItem) => NavigateToArticleDetailAsync(travelInArticleItem).ConfigureAwait(false);

        private void LoadMoreArticlesCommandHandler() => LoadMoreArticlesAsync().ConfigureAwait(false);

        private void CityTapCommandHandler(TravelInCityItem travelInCityItem) => NavigateToCityDetailAsync(travelInCityItem).ConfigureAwait(false);

        private void RefreshCommandHandler() => RefreshDataAsync().ConfigureAwait(false);

        private void LoadMoreCitiesCommandHandler() => LoadMoreCitiesAsync().ConfigureAwait(false);
    }
}
