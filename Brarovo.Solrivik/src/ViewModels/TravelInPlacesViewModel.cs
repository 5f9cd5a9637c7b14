/*
 * Loads the sections of a city's travel guide and the places for its first three sections, keeps
 * the carousel position and the selected section in step, and opens place detail, visit-in article
 * or map pages. Each constructor starts InitializeAsync without awaiting it: sections are fetched
 * only if none were passed in, CarouselPosition is set from the selected section, and then the
 * places of sections 0 to 2 are loaded into TravelInPlacePagesItem at the same time. Selection is
 * held as IsSelected flags on the section items, not in a field. Refresh sets invalidateCache, and
 * every later request reuses that flag. Most load and navigation steps log exceptions instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Services;

namespace Brarovo.Solrivik.ViewModels
{
    public class TravelInPlacesViewModel : BaseViewModel
    {
        /// <summary>
        /// Starts false and is set to true by refresh; nothing sets it back, so every places
        /// request after the first refresh asks the service to invalidate its cache.
        /// </summary>
        private bool invalidateCache;
        private readonly string categoryCityId;
        private readonly ITravelInService travelInService = DependencyService.Get<ITravelInService>();
        private string cityTitleContent;
        /// <summary>
        /// Starts at -1, meaning no section, so the first valid index assigned differs and raises
        /// OnCarouselPositionChanged.
        /// </summary>
        private int carouselPosition = -1;
        private readonly string initialCategorySectionId;
        private TravelInCityItem travelInCity;
        /// <summary>
        /// Section that last had an analytics page view sent; it blocks repeat views and is where
        /// the carousel returns after a visit-in section opens its article.
        /// </summary>
        private TravelInSectionItem lastSectionChanged;
        private bool isRefreshing;

        public string FriendlyUrl { get; set; }

        public bool IsRefreshing
        {
            get => isRefreshing;
            set => SetProperty(ref isRefreshing, value);
        }

        private IList<TravelInSectionItem> travelInSectionItems;

        public IList<TravelInSectionItem> TravelInSectionItems
        {
            get => travelInSectionItems;
            set => SetProperty(ref travelInSectionItems, value);
        }

        /// <summary>
        /// Null when the list is null or no item is flagged; if several are flagged, the first one
        /// wins.
        /// </summary>
        private TravelInSectionItem SelectedTravelInSectionItem => TravelInSectionItems?.FirstOrDefault(s => s.IsSelected);

        public TravelInPlacePagesItem travelInPlacePagesItem;

        public TravelInPlacePagesItem TravelInPlacePagesItem
        {
            get => travelInPlacePagesItem;
            set => SetProperty(ref travelInPlacePagesItem, value);
        }

        public int CarouselPosition
        {
            get => carouselPosition;
            set
            {
                // SetProperty returns false for an unchanged value, so assigning the current
                // position does not re-run the handler; the handler is not awaited, so the setter
                // returns before its work finishes.
                if (SetProperty(ref carouselPosition, value))
                {
                    OnCarouselPositionChanged(value).ConfigureAwait(false);
                }
            }
        }

        public ICommand RefreshTravelInPlacesCommand { get; }

        public ICommand NavigateToTravelInPlaceDetailCommand { get; }

        public ICommand LoadMoreTravelInPlacesCommand { get; }

        public ICommand TravelInSectionChangedCommand { get; }

        public ICommand OnMapTappedCommand { get; }

        public ICommand CarouselSwipedCommand { get; }

        /// <summary>
        /// Shared by both public constructors, so the commands exist before any loading starts.
        /// </summary>
        private TravelInPlacesViewModel() : base()
        {
            RefreshTravelInPlacesCommand = new Command(RefreshTravelInPlacesCommandHandler);
            NavigateToTravelInPlaceDetailCommand = new Command<TravelInPlaceItem>(NavigateToTravelInPlaceDetailCommandHandler);
            LoadMoreTravelInPlacesCommand = new Command<TravelInPlaceItem>(LoadMoreTravelInPlacesCommandHandler);
            TravelInSectionChangedCommand = new Command(TravelInSectionChangedCommandHandler);
            OnMapTappedCommand = new Command(OnMapTappedCommandHandler);
        }

        /// <summary>
        /// Used when only ids are known: sections are fetched later, and categorySectionId chooses
        /// which one is preselected.
        /// </summary>
        public TravelInPlacesViewModel(string categoryCityId, string categorySectionId) : this()
        {
            this.categoryCityId = categoryCityId;
            initialCategorySectionId = categorySectionId;
            InitializeAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Used when sections and city are already loaded: the city is cached for
        /// GetTravelInCityAsync, the passed items keep their own IsSelected flags, and friendlyUrl
        /// becomes the base of tracking URLs.
        /// </summary>
        public TravelInPlacesViewModel(IList<TravelInSectionItem> travelInSections, TravelInCityItem travelInCity, string friendlyUrl) : this()
        {
            FriendlyUrl = friendlyUrl;
            TravelInSectionItems = travelInSections;
            this.travelInCity = travelInCity;
            categoryCityId = travelInCity?.CategoryCityId;
            InitializeAsync().ConfigureAwait(false);
        }

        private async Task InitializeAsync()
        {
            // Sections that are already present are reused, so a refresh reloads only the places.
            if (TravelInSectionItems.IsNullOrEmpty())
            {
                await LoadTravelInSectionsAsync();
            }

            // IndexOf gives -1 when nothing is selected. For sections [A, B, C] with B selected,
            // the position is 1, and the setter then runs the selection and analytics logic.
            CarouselPosition = TravelInSectionItems?.IndexOf(SelectedTravelInSectionItem) ?? -1;
            await LoadAllTravelInPlacesAsync();
        }

        private async Task LoadTravelInSectionsAsync()
        {
            try
            {
                // Reads the parent category id from the TravelIn configuration dictionary; a
                // missing key or a different type throws, is logged, and leaves the sections
                // unchanged.
                var request = new TravelInCategoryRequest((string) ((Dictionary<string, object>) ConfigurationFacade.Configuration.TravelIn)["sectionCategoryId"]);
                var categoriesFather = await travelInService.GetCategoryAsync(request, false);
                // If the response or its SubCategories is null, Select returns null and the List
                // constructor throws, which the catch logs.
                TravelInSectionItems = new List<TravelInSectionItem>(categoriesFather?.SubCategories?.Select(c => new TravelInSectionItem(c)));
                if (TravelInSectionItems.IsNotNullOrEmpty())
                {
                    // Selects the section matching the requested id, or the first section if none
                    // matches, so exactly one section is flagged after a load.
                    var location = TravelInSectionItems.FirstOrDefault(s => s.CategoryId == initialCategorySectionId) ?? TravelInSectionItems.FirstOrDefault();
                    location.IsSelected = true;
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        private async Task LoadAllTravelInPlacesAsync()
        {
            try
            {
                // Places are loaded for the first three sections only, so a missing city id or
                // fewer than three sections loads nothing and keeps the previous
                // TravelInPlacePagesItem.
                if (string.IsNullOrEmpty(categoryCityId) || TravelInSectionItems.IsNullOrEmpty() || TravelInSectionItems.Count < 3)
                {
                    return;
                }

                // A new container replaces the old one on every initialization, so a refresh drops
                // earlier pages before the new requests finish.
                TravelInPlacePagesItem = new TravelInPlacePagesItem(TravelInSectionItems);

                // The three requests run at the same time and each adds its page when it
                // completes, so pages arrive in completion order; each call catches its own error,
                // so one failure does not stop the others.
                await Task.WhenAll(LoadTravelInPlacesAsync(TravelInSectionItems[0]), LoadTravelInPlacesAsync(TravelInSectionItems[1]), LoadTravelInPlacesAsync(TravelInSectionItems[2]));
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        private async Task LoadTravelInPlacesAsync(TravelInSectionItem travelInSectionItem)
        {
            try
            {
                var configuration = new Comun.Services.ServiceConfiguration { UseCache = true, InvalidateCache = invalidateCache };
                // The places are filtered by both the section category and the city.
                var request = new TravelInPlacesRequest(new[] { travelInSectionItem.CategoryId, categoryCityId });
                var travelInPlacePageItem = new TravelInPlacePageItem(await travelInService.GetPlacesAsync(request, configuration), request);
                TravelInPlacePagesItem.AddTravelInPlacePageItem(travelInPlacePageItem);
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        private async Task LoadMoreTravelInPlacesAsync(TravelInPlacePageItem travelInPlacePageItem)
        {
            try
            {
                // A null page, which happens when the item is in no page, or a page without more
                // items, is left untouched.
                if (travelInPlacePageItem?.TravelInPlacesRequest != null && travelInPlacePageItem.HasMoreItems)
                {
                    var configuration = new Comun.Services.ServiceConfiguration { UseCache = true, InvalidateCache = invalidateCache };
                    var request = travelInPlacePageItem.TravelInPlacesRequest;
                    // The page's stored request is advanced in place, so each call asks for the
                    // page after the last one requested.
                    request.IncrementPage();
                    travelInPlacePageItem.Add(await travelInService.GetPlacesAsync(request, configuration), request.Count);
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        private async Task RefreshTravelInPlacesAsync()
        {
            // InitializeAsync logs its load errors itself, so IsRefreshing is reset after a failed
            // reload too.
            invalidateCache = true;
            IsRefreshing = true;
            await InitializeAsync();
            IsRefreshing = false;
        }

        private async Task NavigateToTravelInPlaceDetailAsync(TravelInPlacePageItem travelInPlacePageItem, TravelInPlaceItem travelInPlaceItem)
        {
            try
            {
                var trackUrl = await GetTrackUrl();
                // The detail carousel receives the whole page of places, not just the tapped item,
                // and takes the current section name as its title.
                await Navigation.PushAsync(new TravelInPlaceDetailCarouselPage{BindingContext = new TravelInPlaceDetailCarouselViewModel(travelInPlacePageItem, travelInPlaceItem, trackUrl){ Title = SelectedTravelInSectionItem?.Name}});
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        private async Task NavigateToVisitInDetailAsync()
        {
            try
            {
                var visitInRequest = new TravelInVisitInRequest(new[] { categoryCityId });
                // Fetches the city's visit-in articles and opens the first; when there are none,
                // the article passed on is null.
                var travelInArticlePageItem = new TravelInArticlePageItem(await travelInService.GetVisitInsAsync(visitInRequest), visitInRequest.Count);
                var travelInArticle = travelInArticlePageItem.TravelInArticleItems.FirstOrDefault();
                var trackUrl = await GetTrackUrl();
                await Navigation.PushAsync(new TravelInArticlePage{BindingContext = new TravelInArticleViewModel(travelInArticle) { Title = Title, FriendlyUrl = trackUrl}});
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        private async Task NavigateToTravelInMapAsync()
        {
            try
            {
                var currentTravelInCity = await GetTravelInCityAsync();
                var trackUrl = await GetTrackUrl();
                // Without a resolved city or a selected section, the tap does nothing.
                if (currentTravelInCity != null && SelectedTravelInSectionItem != null)
                {
                    await Navigation.PushAsync(new TravelInMapPage{BindingContext= new TravelInMapViewModel(currentTravelInCity, SelectedTravelInSectionItem){Title = SelectedTravelInSectionItem.Name, FriendlyUrl = trackUrl}});
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        private async Task OnCarouselPositionChanged(int newPosition)
        {
            // An out-of-range position or the already selected section skips reselection;
            // otherwise the single IsSelected flag moves to the item at the new position.
            if (TravelInSectionItems.IsNotNullOrEmpty() && newPosition >= 0 && TravelInSectionItems.Count > newPosition && SelectedTravelInSectionItem != TravelInSectionItems[newPosition])
            {
                if (SelectedTravelInSectionItem != null)
                {
                    SelectedTravelInSectionItem.IsSelected = false;
                }
                TravelInSectionItems[newPosition].IsSelected = true;
            }
            // Sends one page view for each change of section. Moving from 0 to 1 sends one view
            // for section 1, and setting 1 again sends nothing.
            if (SelectedTravelInSectionItem != null && SelectedTravelInSectionItem != lastSectionChanged)
            {
                var currentLastSectionChanged = lastSectionChanged;
                lastSectionChanged = SelectedTravelInSectionItem;
                GoogleAnalyticsService.SetAnalyticsPageView(new PageTrack(await GetTrackUrl(), SelectedTravelInSectionItem?.Name));
                // A visit-in section opens its article instead of showing places, and the carousel
                // then goes back to the earlier section. That assignment calls this method again,
                // reselects the earlier section and sends a view for it. With no earlier section,
                // the carousel stays on the visit-in one.
                if (SelectedTravelInSectionItem?.TravelInSectionType == TravelInSectionType.VisitIn)
                {
                    await NavigateToVisitInDetailAsync();
                    if (currentLastSectionChanged != null)
                    {
                        CarouselPosition = TravelInSectionItems.IndexOf(currentLastSectionChanged);
                    }
                }
            }
        }

        private async Task<string> GetTrackUrl()
        {
            // Without a base URL, a route of the form /travelin/places/{cityId}/{sectionId} is
            // mapped by the facade. If the facade returns the route unchanged, the ids are
            // replaced by names: city c1 titled Lima and section s2 named Food give
            // /travelin/places/Lima/Food.
            if (string.IsNullOrEmpty(FriendlyUrl))
            {
                var travelInCity = await GetTravelInCityAsync();
                // Falls back to the city id when the city or its title is unavailable.
                cityTitleContent = travelInCity?.TitleContent ?? categoryCityId;
                var url = $"/travelin/places/{categoryCityId}/{SelectedTravelInSectionItem?.CategoryId}";
                var listRoutesFriendlyUrlsCategories = new List<string>()
                {
                    "/travelin/places",
                    "/travelin"
                };
                var result = FriendlyUrlsGoogleAnalyticsFacade.GetFriendUrlByRoutes(url, listRoutesFriendlyUrlsCategories, cityTitleContent + $"/{SelectedTravelInSectionItem?.Name}");
                if (result.Equals(url))
                {
                    result = result.Replace(categoryCityId, cityTitleContent);
                    result = result.Replace(SelectedTravelInSectionItem?.CategoryId, SelectedTravelInSectionItem?.Name);
                }

                return result;
            }

            // With a base URL, the section name is appended, so /city plus section Food gives
            // /city/Food.
            return FriendlyUrl + "/" + SelectedTravelInSectionItem?.Name;
        }

        private async Task<TravelInCityItem> GetTravelInCityAsync()
        {
            // Fetched only while nothing is cached; a null result leaves the field null, so the
            // next call fetches again.
            if(travelInCity == null)
            {
                var request = new TravelInCitiesByCategoryIdRequest(1, 0, new[] { categoryCityId });
                var travelInCityPageItem = new TravelInCityPageItem(await travelInService.GetCitiesByCategoryAsync(request), 1);
                travelInCity = travelInCityPageItem?.TravelInCityItems?.FirstOrDefault();
            }

            return travelInCity;
        }

        private void LoadMoreTravelInPlacesCommandHandler(TravelInPlaceItem travelInPlaceItem)
        {
            // Finds the page that holds the item; a null container or no match passes null, which
            // LoadMoreTravelInPlacesAsync ignores.
            TravelInPlacePageItem travelInPlacePageItem = travelInPlacePagesItem?.GetTravelInPlacePageItem(travelInPlaceItem);
            LoadMoreTravelInPlacesAsync(travelInPlacePageItem).ConfigureAwait(false);
        }

        private void NavigateToTravelInPlaceDetailCommandHandler(TravelInPlaceItem travelInPlaceItem)
        {
            TravelInPlacePageItem travelInPlacePageItem = travelInPlacePagesItem?.GetTravelInPlacePageItem(travelInPlaceItem);
            NavigateToTravelInPlaceDetailAsync(travelInPlacePageItem, travelInPlaceItem).ConfigureAwait(false);
        }

        private void RefreshTravelInPlacesCommandHandler()
        {
            RefreshTravelInPlacesAsync().ConfigureAwait(false);
        }

        private void OnMapTappedCommandHandler()
        {
            NavigateToTravelInMapAsync().ConfigureAwait(false);
        }

        private void TravelInSectionChangedCommandHandler()
        {
            // Pushes the newly flagged section into the carousel; if that index is already
            // current, the setter does nothing.
            CarouselPosition= TravelInSectionItems.IndexOf(SelectedTravelInSectionItem);
        }
    }
}
