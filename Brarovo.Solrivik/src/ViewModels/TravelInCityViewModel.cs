/*
 * A Xamarin.Forms view model for a city page: it loads the city, a list of sections and a first
 * page of articles from ITravelInService, exposes them as bindable properties, and turns taps into
 * page pushes on Navigation. Loading starts from the constructor without being awaited. When a
 * city item is supplied, the three loads run in parallel; otherwise the city loads first, because
 * the article query needs its CategoryCityId. Each load logs its own exception and leaves the
 * bound properties as they were. Paging state lives in articleRequest, which the first article
 * load creates and "load more" advances.
 */
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.Services;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Request;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    public class TravelInCityViewModel : BaseViewModel
    {
        #region Fields
        /// <summary>
        /// Resolved once, at field initialization, through the Xamarin.Forms DependencyService.
        /// </summary>
        private ITravelInService travelInService = DependencyService.Get<ITravelInService>();
        /// <summary>
        /// Created by LoadArticlesAsync and advanced page by page by LoadMoreArticlesAsync; a
        /// refresh replaces it, so paging starts again from the first page.
        /// </summary>
        private TravelInArticlesRequest articleRequest;
        private TravelInCityRequest travelInCityRequest;
        private TravelInArticlePageItem travelInArticlePageItem;
        private TravelInCityItem cityItem;
        private IList<TravelInSectionItem> travelInSectionItems;
        private bool isRefreshing;
        private bool hasTravelInArticleItems;
        #endregion

        #region Properties
        /// <summary>
        /// Base route set by whoever creates the view model; GetTrackUrl appends the city title to
        /// it, or builds a route itself when it is empty.
        /// </summary>
        public string FriendlyUrl { get; set; }
        public TravelInArticlePageItem TravelInArticlePageItem { get => travelInArticlePageItem; set => SetProperty(ref travelInArticlePageItem, value); }
        public TravelInCityItem CityItem { get => cityItem; set => SetProperty(ref cityItem, value); }
        public IList<TravelInSectionItem> TravelInSectionItems { get => travelInSectionItems; set => SetProperty(ref travelInSectionItems, value); }
        public bool IsRefreshing { get => isRefreshing; set => SetProperty(ref isRefreshing, value); }
        public bool HasTravelInArticleItems { get => hasTravelInArticleItems; set => SetProperty(ref hasTravelInArticleItems, value); }
        public ICommand OnMapTappedCommand { get; }
        public ICommand OnArticleTappedCommand { get; }
        public ICommand LoadMoreArticlesCommand { get; }
        public ICommand TravelInSectionTappedCommand { get; }
        public ICommand RefreshCommand { get; }
        #endregion

        #region Constructor
        /// <summary>
        /// Shared by both public constructors so that every command is wired before loading starts.
        /// </summary>
        private TravelInCityViewModel() : base(null)
        {
            OnMapTappedCommand = new Command(OnMapTappedCommandHandler);
            OnArticleTappedCommand = new Command<TravelInArticleItem>(OnArticleTappedCommandHandler);
            LoadMoreArticlesCommand = new Command(LoadMoreArticlesCommandHandler);
            TravelInSectionTappedCommand = new Command<TravelInSectionItem>(TravelInSectionTappedCommandHandler);
            RefreshCommand = new Command(RefreshCommandHandler);
        }
        public TravelInCityViewModel(string travelInCityId) : this()
        {
            travelInCityRequest = new TravelInCityRequest(travelInCityId);
            // The task is not awaited, so the constructor returns before any data arrives and the
            // properties fill in later through change notifications.
            InitializePageAsync().ConfigureAwait(false);
        }
        public TravelInCityViewModel(TravelInCityItem item) : this()
        {
            // A null item gives a request with a null id and leaves CityItem null, so loading
            // takes the sequential path.
            travelInCityRequest = new TravelInCityRequest(item?.IdCity);
            CityItem = item;
            InitializePageAsync().ConfigureAwait(false);
        }

        #endregion

        #region Methods
        private async Task InitializePageAsync()
        {
            // With a known CategoryCityId, articles can load alongside the city fetch. Without it,
            // LoadArticlesAsync would return early, so the city must finish first.
            if (CityItem != null)
            {
                await Task.WhenAll(new[] { LoadCityAsync(), LoadSectionsAsync(), LoadArticlesAsync() });
            }
            else
            {
                await LoadCityAsync();
                await Task.WhenAll(new[] { LoadSectionsAsync(), LoadArticlesAsync() });
            }
        }

        private async Task LoadCityAsync()
        {
            try
            {
                var response = await travelInService.GetCityAsync(travelInCityRequest);
                if (CityItem != null)
                {
                    // Reloading the existing instance keeps the object that bindings and other
                    // view models already hold.
                    CityItem.Reload(response);
                }
                else
                {
                    CityItem = new TravelInCityItem(response);
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
            finally
            {
                // Runs even when the fetch fails, so a page view is still sent with whatever city
                // data exists, possibly none.
                CityItem?.SetAsNotFeaturedCity();
                GoogleAnalyticsService.SetAnalyticsPageView(new PageTrack(GetTrackUrl(), CityItem?.TitleContent));
            }
        }

        private async Task LoadSectionsAsync()
        {
            try
            {
                const string contentIdParameterName = "sectionCategoryId";
                // A missing key or a value of another type throws here; the catch below logs it
                // and TravelInSectionItems keeps its previous value.
                var sectionCategoryId = (string)((Dictionary<string, object>)ConfigurationFacade.Configuration.TravelIn)[contentIdParameterName];
                var children = false;
                var categoryRequest = new TravelInCategoryRequest(sectionCategoryId);
                var response = await travelInService.GetCategoryAsync(categoryRequest, children);
                // If the response or its SubCategories is null, Select yields null and the List
                // constructor throws, which is caught and logged.
                TravelInSectionItems = new List<TravelInSectionItem>(response?.SubCategories?.Select(c => new TravelInSectionItem(c)));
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
                // Returns without touching the article properties, so HasTravelInArticleItems
                // keeps its last value.
                if (string.IsNullOrEmpty(CityItem?.CategoryCityId)) { return; }
                articleRequest = new TravelInArticlesRequest( new [] { CityItem.CategoryCityId } );
                var response = await travelInService.GetArticlesAsync(articleRequest);
                // Builds a fresh page item from the first page, dropping any articles that earlier
                // "load more" calls appended.
                TravelInArticlePageItem = new TravelInArticlePageItem(response, articleRequest.Count);
                // The lifted comparison yields false when either the page item or its list is
                // null.
                HasTravelInArticleItems = TravelInArticlePageItem?.TravelInArticleItems?.Count > 0;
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
                // Only runs after a first page exists, which also guarantees that articleRequest
                // has been created.
                if (TravelInArticlePageItem != null && TravelInArticlePageItem.HasMoreItems)
                {
                    articleRequest.IncrementPage();
                    // The local copy means the response is added to the page item that was current
                    // when the request started, even if a refresh replaces the property during the
                    // await.
                    var pageItem = TravelInArticlePageItem;
                    var response = await travelInService.GetArticlesAsync(articleRequest);
                    pageItem.Add(response, articleRequest.Count);
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }
        private async Task RefreshDataAsync()
        {
            // The loads catch their own exceptions, so IsRefreshing returns to false once they
            // have all finished.
            IsRefreshing = true;
            await InitializePageAsync();
            IsRefreshing = false;
        }

        #region Navigation
        private async Task NavigateToMapAsync()
        {
            // Without a location there is nothing to show on the map, so the tap is ignored.
            if (CityItem?.Location == null) { return; }
            try
            {
                var map = new TravelInMapPage() { BindingContext = new TravelInMapViewModel(CityItem) { Title = CityItem.Name, FriendlyUrl = GetTrackUrl() } };
                await Navigation.PushAsync(map);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task NavigateToArticleDetailAsync(TravelInArticleItem item)
        {
            if (item == null) { return; }
            try
            {
                // The article page takes this page's Title rather than the city name, plus the
                // tracking route built for this city.
                var page = new TravelInArticlePage { BindingContext = new TravelInArticleViewModel(item) { Title = Title, FriendlyUrl = GetTrackUrl() } };
                await Navigation.PushAsync(page);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task NavigateToVisitInAsync(TravelInArticleItem item)
        {
            // Adds nothing beyond the detail navigation; both paths open the same article page.
            await NavigateToArticleDetailAsync(item);
        }

        private async Task NavigateToPlaceAsync()
        {
            try
            {
                // Hands over the sections already loaded, so the places page reuses them rather
                // than fetching them again.
                var viewModel = new TravelInPlacesViewModel(travelInSectionItems, CityItem, GetTrackUrl()) { Title = Title };
                await Navigation.PushAsync(new TravelInPlacesPage() { BindingContext= viewModel});
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }
        private async Task NavigateToVisitInCityAsync(TravelInSectionItem section)
        {
            try
            {
                // A null CityItem throws here, and First() throws on an empty result; both are
                // caught and logged, so the tap simply does nothing.
                var _visitInRequest = new TravelInVisitInRequest(new [] { CityItem.CategoryCityId });
                var result = await travelInService.GetVisitInsAsync(_visitInRequest);
                var pageItem = new TravelInArticlePageItem(result, _visitInRequest.Count);
                await NavigateToArticleDetailAsync(pageItem.TravelInArticleItems.First());
            }catch(Exception ex)
            {
                log.WriteLine(ex);
            }
        }
        private string GetTrackUrl()
        {
            // Example: with an empty FriendlyUrl, IdCity "42" and TitleContent "Oslo", the route
            // is "/travelin/city/42". If the facade returns it unchanged, the id is swapped for
            // the title, giving "/travelin/city/Oslo".
            if (string.IsNullOrEmpty(FriendlyUrl))
            {
                var absoluteUril = string.Concat("/travelin/city", "/", CityItem?.IdCity);
                var parentRoutes = new List<string> { "/travelin" };
                var friendly = FriendlyUrlsGoogleAnalyticsFacade.GetFriendUrlByRoutes(absoluteUril, parentRoutes, CityItem?.TitleContent);
                if (friendly.Equals(absoluteUril) && !string.IsNullOrEmpty(CityItem?.IdCity))
                {
                    friendly = friendly.Replace(CityItem?.IdCity, CityItem?.TitleContent);
                }
                return friendly;
            }
            // With FriendlyUrl "/travelin", for example, this yields "/travelin/Oslo".
            return FriendlyUrl + '/' + CityItem?.TitleContent;
        }

        #endregion
        #endregion

        #region Commands
        private void OnMapTappedCommandHandler()
        {
            // Command handlers are synchronous, so the navigation task is started and not awaited.
            // Its exceptions are caught inside the navigation method.
            NavigateToMapAsync().ConfigureAwait(false);
        }
        private void OnArticleTappedCommandHandler(TravelInArticleItem travelInArticleItem)
        {
            NavigateToArticleDetailAsync(travelInArticleItem).ConfigureAwait(false);
        }

        private void LoadMoreArticlesCommandHandler()
        {
            LoadMoreArticlesAsync().ConfigureAwait(false);
        }

        private void TravelInSectionTappedCommandHandler(TravelInSectionItem sectionItem)
        {
            // VisitIn sections open the first visit-in article for this city directly; every other
            // section type opens the places list.
            if (sectionItem.TravelInSectionType == TravelInSectionType.VisitIn)
            {
                NavigateToVisitInCityAsync(sectionItem).ConfigureAwait(false);
            }
            else
            {
                NavigateToPlaceAsync().ConfigureAwait(false);
            }
        }

        private void RefreshCommandHandler()
        {
            // Not awaited; the bound IsRefreshing property tells the view when the reload has
            // finished.
            RefreshDataAsync().ConfigureAwait(false);
        }
        #endregion
    }
}
