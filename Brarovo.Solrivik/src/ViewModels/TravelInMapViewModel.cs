/*
 * Drives a map screen that shows places of one city as pins, optionally limited to one section
 * category. The constructors only set up commands and the starting city or section; real loading
 * starts when the map raises its ready command, which loads the city if needed, then the section
 * list, builds the places request and fetches pins for the visible region. Each later region
 * change reuses that same request object, moving it to the new center and radius and adding only
 * pins not already shown. Tapping a pin selects and centers it, tapping the map clears the
 * selection, and the detail command pushes a carousel page for a place.
 */
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace Brarovo.Solrivik.ViewModels
{
    public class TravelInMapViewModel : BaseViewModel
    {
        #region Variables

        /// <summary>
        /// Resolved once per instance through the Xamarin.Forms dependency service; every fetch in
        /// this class goes through it.
        /// </summary>
        private readonly ITravelInService travelInService = DependencyService.Get<ITravelInService>();
        /// <summary>
        /// Only set by the id constructor, and only read when the city has to be fetched because
        /// cityItem is still null.
        /// </summary>
        private readonly TravelInCityRequest travelInCityRequest;
        private readonly TravelInSectionItem sectionItem;
        private TravelInCityItem cityItem;
        /// <summary>
        /// Created once in InitializePageAsync and then mutated in place on each region change, so
        /// it stays null until the map is ready.
        /// </summary>
        private TravelInPlacesInLocationRequest travelInPlacesInLocationRequest;
        /// <summary>
        /// Null until LoadSectionsAsync succeeds; while null or empty no pins are loaded, and it
        /// also maps a place's categories to its pin images.
        /// </summary>
        private IList<TravelInSectionItem> travelInSectionItems;
        #endregion

        #region Public Properties

        /// <summary>
        /// True only while NavigateToPlaceDetailAsync is pushing the detail page, and reset in its
        /// finally block even if the push throws.
        /// </summary>
        public bool NavigateToTravelinPlaceDetail { get; private set; }

        public string FriendlyUrl { get; set; }

        private MapSpan newVisibleRegion;
        public MapSpan NewVisibleRegion
        {
            get => this.newVisibleRegion;
            set => SetProperty(ref this.newVisibleRegion, value);
        }

        private Position centerPosition;
        public Position CenterPosition
        {
            get => this.centerPosition;
            set => SetProperty(ref this.centerPosition, value);
        }

        private ObservableCollection<ExtendedPin<TravelInPlaceItem>> travelInPlacePins;
        public ObservableCollection<ExtendedPin<TravelInPlaceItem>> TravelInPlacePins
        {
            get => this.travelInPlacePins;
            set => SetProperty(ref this.travelInPlacePins, value);
        }

        private TravelInPlaceItem selectedTravelInPlaceItem;
        public TravelInPlaceItem SelectedTravelInPlaceItem
        {
            get => this.selectedTravelInPlaceItem;
            set => SetProperty(ref this.selectedTravelInPlaceItem, value);
        }

        private bool locationPermissionsAreGranted;
        public bool LocationPermissionsAreGranted
        {
            get => this.locationPermissionsAreGranted;
            set => SetProperty(ref this.locationPermissionsAreGranted, value);
        }

        #endregion

        #region Commands 

        public ICommand MapRegionChangedCommand { get; }
        public ICommand PlaceItemTappedCommand { get; }
        public ICommand MapTappedCommand { get; }
        public ICommand MapReadyCommand { get; }
        public ICommand NavigateToPlaceDetailCommand { get; }

        #endregion

        #region Constructor

        /// <summary>
        /// Shared setup for the public constructors: commands and an empty pin collection. The
        /// permission check starts here without being awaited, so LocationPermissionsAreGranted may
        /// change after construction.
        /// </summary>
        private TravelInMapViewModel() : base(null)
        {
            MapRegionChangedCommand = new Command<MapSpan>(MapRegionChangedCommandHandler);
            PlaceItemTappedCommand = new Command<ExtendedPin<TravelInPlaceItem>>(PlaceItemTappedCommandHandler);
            MapTappedCommand = new Command(MapTappedCommandHandler);
            MapReadyCommand = new Command(MapReadyCommandHandler);
            NavigateToPlaceDetailCommand = new Command<TravelInPlaceItem>(NavigateToPlaceDetailCommandHandler);

            TravelInPlacePins = new ObservableCollection<ExtendedPin<TravelInPlaceItem>>();
            _ = CheckLocationPermissionsAsync();
        }

        /// <summary>
        /// Leaves cityItem null so InitializePageAsync fetches the city by this id before anything
        /// else.
        /// </summary>
        public TravelInMapViewModel(string travelInCityId) : this()
        {
            this.travelInCityRequest = new TravelInCityRequest(travelInCityId);
        }

        public TravelInMapViewModel(TravelInCityItem cityItem) : this()
        {
            this.cityItem = cityItem;

            // Gives the map a 5 km starting region around the city before its data is loaded;
            // InitializePageAsync sets the same region again.
            NewVisibleRegion = MapSpan.FromCenterAndRadius(cityItem.Location.ToPosition(), Distance.FromKilometers(5));
        }

        /// <summary>
        /// Passing a section makes CreateTravelInPlacesRequest filter places by that section's
        /// category.
        /// </summary>
        public TravelInMapViewModel(TravelInCityItem cityItem, TravelInSectionItem sectionItem) : this(cityItem)
        {
            this.sectionItem = sectionItem;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Runs once the map is ready. The order matters: the city must be known for the region and
        /// the analytics URL, and sections and the request must exist before
        /// LoadTravelInPlacesAsync will do anything.
        /// </summary>
        private async Task InitializePageAsync()
        {
            if (this.cityItem is null)
            {
                await LoadCityAsync();
            }

            GoogleAnalyticsService.SetAnalyticsPageView(new PageTrack(GetTrackUrl(), this.cityItem?.TitleContent));

            // If the city could not be loaded, default(Position) centers the map at latitude 0,
            // longitude 0.
            NewVisibleRegion = MapSpan.FromCenterAndRadius(this.cityItem?.Location?.ToPosition() ?? default, Distance.FromKilometers(5));
            await LoadSectionsAsync();
            CreateTravelInPlacesRequest();
            await LoadTravelInPlacesAsync(NewVisibleRegion);
        }

        private async Task CheckLocationPermissionsAsync()
        {
            try
            {
                LocationPermissionsAreGranted = await PlatformService.LocationPermissionsIsGrantedAsync();
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        private async Task LoadCityAsync()
        {
            try
            {
                var cityArticleContent = await this.travelInService.GetCityAsync(this.travelInCityRequest);
                this.cityItem = new TravelInCityItem(cityArticleContent);
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        private async Task LoadSectionsAsync()
        {
            try
            {
                // The parent category id comes from configuration; its subcategories become the
                // sections. Any failure, including null subcategories, is only logged and leaves
                // travelInSectionItems null.
                var categoryFather = await this.travelInService.GetCategoryAsync(new TravelInCategoryRequest((string)ConfigurationFacade.Configuration.TravelIn["sectionCategoryId"]), false);
                this.travelInSectionItems = new List<TravelInSectionItem>(categoryFather?.SubCategories?.Select(c => new TravelInSectionItem(c)));
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        private void CreateTravelInPlacesRequest()
        {
            // A section with a category id gives a category-filtered request; otherwise the
            // request covers all categories in the region.
            if (!string.IsNullOrEmpty(this.sectionItem?.CategoryId))
            {
                this.travelInPlacesInLocationRequest = new TravelInPlacesInLocationRequest(
                    this.sectionItem.CategoryId,
                    NewVisibleRegion.Center.Latitude,
                    NewVisibleRegion.Center.Longitude,
                    NewVisibleRegion.Radius.Meters);

                return;
            }

            this.travelInPlacesInLocationRequest = new TravelInPlacesInLocationRequest(
                NewVisibleRegion.Center.Latitude,
                NewVisibleRegion.Center.Longitude,
                NewVisibleRegion.Radius.Meters);
        }

        private async Task LoadTravelInPlacesAsync(MapSpan region)
        {
            try
            {
                // Region changes that arrive before initialization finishes fall through here and
                // load nothing.
                if (this.travelInPlacesInLocationRequest != null && this.travelInSectionItems.IsNotNullOrEmpty())
                {
                    this.travelInPlacesInLocationRequest.UpdateLocation(region.Center.Latitude, region.Center.Longitude, region.Radius.Kilometers);

                    var travelInPlacePagItem = new TravelInPlacePageItem(
                        await this.travelInService.GetPlacesAsync(
                            this.travelInPlacesInLocationRequest,
                            new ServiceConfiguration { AvoidPopupException = true, RetryModal = false, RetryToast = false }),
                        this.travelInPlacesInLocationRequest.Count);

                    if (travelInPlacePagItem.TravelInPlaceItems.IsNotNullOrEmpty())
                    {
                        // Pins only accumulate: places already pinned, matched by IdPlaceItem, and
                        // places with no id or no categories are skipped, and the collection is
                        // never cleared.
                        foreach (var place in travelInPlacePagItem.TravelInPlaceItems
                                .Where(c => c.CategoriesId.IsNotNullOrEmpty() && c.IdPlaceItem != null && !TravelInPlacePins.Any(p => p?.Data?.IdPlaceItem == c.IdPlaceItem)))
                        {
                            // Takes the first section, in section-list order, whose CategoryId is
                            // among the place's categories. For example, a place in categories A
                            // and B, with sections listed B then A, gets B's images.
                            var localSectionItem = this.travelInSectionItems.FirstOrDefault(a => place.CategoriesId.Any(b => b == a.CategoryId));

                            // Places whose categories match no known section get no pin.
                            if (localSectionItem != null)
                            {
                                TravelInPlacePins.Add(new ExtendedPin<TravelInPlaceItem>(place)
                                {
                                    Position = place.Location.ToPosition(),
                                    Image = localSectionItem.MapImage,
                                    HighlightImage = localSectionItem.MapHighlightImage
                                });
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// A pin without data is ignored. Otherwise it becomes the selected item, the map centers
        /// on it, and a page view is logged at the track URL plus the place title.
        /// </summary>
        private void SelectPlaceItem(ExtendedPin<TravelInPlaceItem> placeItemPin)
        {
            if (placeItemPin?.Data is null)
            {
                return;
            }

            SelectedTravelInPlaceItem = placeItemPin.Data;
            CenterMap(placeItemPin.Data);

            GoogleAnalyticsService.SetAnalyticsPageView(new PageTrack(GetTrackUrl() + "/" + SelectedTravelInPlaceItem.TitleContent, this.cityItem?.TitleContent));
        }

        private void CenterMap(TravelInPlaceItem placeItem)
        {
            if (placeItem?.Location is null)
            {
                return;
            }

            CenterPosition = placeItem.Location.ToPosition();
        }

        private void DeselectPlaceItem()
        {
            SelectedTravelInPlaceItem = null;
        }

        /// <summary>
        /// The carousel gets only this one place and the current track URL, and reuses this page's
        /// title.
        /// </summary>
        private async Task NavigateToPlaceDetailAsync(TravelInPlaceItem travelInPlaceItem)
        {
            if (travelInPlaceItem is null)
            {
                return;
            }

            try
            {
                NavigateToTravelinPlaceDetail = true;

                await Navigation.PushAsync(new TravelInPlaceDetailCarouselPage
                {
                    NotShowSlideUpMenuOnDisappearing = true,
                    BindingContext = new TravelInPlaceDetailCarouselViewModel(travelInPlaceItem, GetTrackUrl())
                    {
                        Title = Title
                    }
                });
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
            finally
            {
                NavigateToTravelinPlaceDetail = false;
            }
        }

        /// <summary>
        /// An explicit FriendlyUrl wins, for example "/paris" gives "/paris/map". Otherwise a route
        /// like "/travelin/city/map/42" goes to the friendly-URL facade; if that returns it
        /// unchanged and the city has an id, every occurrence of the id is replaced by the city
        /// title, giving "/travelin/city/map/Title".
        /// </summary>
        private string GetTrackUrl()
        {
            if (string.IsNullOrEmpty(FriendlyUrl))
            {
                var originalPath = "/travelin/city/map" + "/" + this.cityItem?.IdCity;
                var uiPath = new List<string> { "/travelin", "/travelin/city/map" };

                var friendlyUrl = FriendlyUrlsGoogleAnalyticsFacade.GetFriendUrlByRoutes(originalPath, uiPath, this.cityItem?.TitleContent);

                if (friendlyUrl.Equals(originalPath) && !string.IsNullOrEmpty(this.cityItem?.IdCity))
                {
                    friendlyUrl = friendlyUrl.Replace(this.cityItem?.IdCity, this.cityItem?.TitleContent);
                }

                return friendlyUrl;
            }

            return FriendlyUrl + "/map";
        }

        /// <summary>
        /// Starts the load without awaiting it; overlapping region changes can run at the same time
        /// against the shared request object.
        /// </summary>
        public void MapRegionChangedCommandHandler(MapSpan region)
        {
            LoadTravelInPlacesAsync(region).ConfigureAwait(false);
        }

        private void PlaceItemTappedCommandHandler(ExtendedPin<TravelInPlaceItem> placeItemPin)
        {
            SelectPlaceItem(placeItemPin);
        }

        private void MapTappedCommandHandler()
        {
            DeselectPlaceItem();
        }

        private void MapReadyCommandHandler()
        {
            // Fire-and-forget: the map-ready event triggers the whole initial load without waiting
            // for it.
            InitializePageAsync().ConfigureAwait(false);
        }

        private void NavigateToPlaceDetailCommandHandler(TravelInPlaceItem travelInPlaceItem)
        {
            NavigateToPlaceDetailAsync(travelInPlaceItem).ConfigureAwait(false);
        }

        #endregion
    }
}
