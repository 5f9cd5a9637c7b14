/*
 * Backs a swipeable carousel of place detail view models, starting from a place id, a single
 * place, or a page of places with one of them selected. Setting CarouselPosition to a new value
 * makes sure that detail's data is loaded and tracked; reaching the last item starts fetching the
 * next page when the carousel was built from a page item. The three constructors differ only in
 * how the list and starting position are set, and only the paged one can grow the list. The user
 * image is read from the stored login data in each constructor.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Request;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    public class TravelInPlaceDetailCarouselViewModel : BaseViewModel
    {
        #region Variables

        private readonly ITravelInService travelInService = DependencyService.Get<ITravelInService>();

        /// <summary>
        /// Null unless the paged constructor was used, which turns off LoadMorePlaceDetailsAsync.
        /// </summary>
        private readonly TravelInPlacePageItem travelInPlacePageItem;
        private readonly string travelInPlaceId;
        /// <summary>
        /// Starts at -1 so that the constructors' first assignment, even 0, counts as a change and
        /// runs OnCarouselPositionChanged for the first item.
        /// </summary>
        private int carouselPosition = -1;
        #endregion

        #region Public Properties

        public string FriendlyUrl { get; set; }

        private ObservableCollection<TravelInPlaceDetailViewModel> travelInPlaceDetails;
        public ObservableCollection<TravelInPlaceDetailViewModel> TravelInPlaceDetails
        {
            get => this.travelInPlaceDetails;
            set => SetProperty(ref this.travelInPlaceDetails, value);
        }

        private string userImage;
        public string UserImage
        {
            get => this.userImage;
            set => SetProperty(ref this.userImage, value);
        }

        /// <summary>
        /// SetProperty returns true only when the value differs, so setting the same position again
        /// does not reload or re-track.
        /// </summary>
        public int CarouselPosition
        {
            get => this.carouselPosition;
            set
            {
                if (SetProperty(ref this.carouselPosition, value))
                {
                    OnCarouselPositionChanged(value).ConfigureAwait(false);
                }
            }
        }

        #endregion

        #region Constructor

        public TravelInPlaceDetailCarouselViewModel(
            string travelInPlaceId)
            : base(null)
        {
            TravelInPlaceDetails = new ObservableCollection<TravelInPlaceDetailViewModel>
            {
                new TravelInPlaceDetailViewModel(travelInPlaceId)
            };

            CarouselPosition = 0;
            UserImage = RouterUtils.GetUrlImageProfile(PreferencesServiceFacade.GetKey<Service.Model.User>(PreferencesServiceFacade.Enviroment, PreferencesKeys.LOGIN_DATA)?.UrlFoto);
        }

        public TravelInPlaceDetailCarouselViewModel(
            TravelInPlaceItem travelInPlaceItem,
            string friendlyUrl)
            : base(null)
        {
            FriendlyUrl = friendlyUrl;

            TravelInPlaceDetails = new ObservableCollection<TravelInPlaceDetailViewModel>
            {
                new TravelInPlaceDetailViewModel(travelInPlaceItem) { FriendlyUrl = friendlyUrl }
            };

            CarouselPosition = 0;
            UserImage = RouterUtils.GetUrlImageProfile(PreferencesServiceFacade.GetKey<Service.Model.User>(PreferencesServiceFacade.Enviroment, PreferencesKeys.LOGIN_DATA)?.UrlFoto);
        }

        public TravelInPlaceDetailCarouselViewModel(
            TravelInPlacePageItem travelInPlacePageItem,
            TravelInPlaceItem travelInPlaceItem,
            string friendlyUrl)
            : base(null)
        {
            FriendlyUrl = friendlyUrl;
            this.travelInPlacePageItem = travelInPlacePageItem;

            TravelInPlaceDetails = new ObservableCollection<TravelInPlaceDetailViewModel>(
                travelInPlacePageItem.TravelInPlaceItems.Select(t => new TravelInPlaceDetailViewModel(t) { FriendlyUrl = friendlyUrl }));

            // Opens the carousel on the given place's index within the page's items.
            CarouselPosition = travelInPlacePageItem.TravelInPlaceItems.IndexOf(travelInPlaceItem);
            UserImage = RouterUtils.GetUrlImageProfile(PreferencesServiceFacade.GetKey<Service.Model.User>(PreferencesServiceFacade.Enviroment, PreferencesKeys.LOGIN_DATA)?.UrlFoto);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Positions outside the list are skipped by the count check. Landing on the last item
        /// starts the next-page load without waiting for it, so the current detail is initialized
        /// and tracked in parallel.
        /// </summary>
        private async Task OnCarouselPositionChanged(int newPosition)
        {
            if (TravelInPlaceDetails != null && TravelInPlaceDetails.Count > newPosition)
            {
                var currentPlaceDetail = TravelInPlaceDetails[newPosition];
                if (TravelInPlaceDetails.LastOrDefault() == currentPlaceDetail)
                {
                    LoadMorePlaceDetailsAsync().ConfigureAwait(false);
                }

                await currentPlaceDetail.EnsureDataInitializationAsync().ConfigureAwait(false);
                currentPlaceDetail.TrackDetail();
            }
        }

        private async Task LoadMorePlaceDetailsAsync()
        {
            try
            {
                // Only a paged carousel whose page item still reports more results fetches
                // anything.
                if (TravelInPlaceDetails != null && this.travelInPlacePageItem != null && this.travelInPlacePageItem.HasMoreItems)
                {
                    var request = this.travelInPlacePageItem.TravelInPlacesRequest;
                    // Moves the shared request to the next page before fetching. If the fetch
                    // fails, it is moved back, so the same page is asked for next time.
                    request.IncrementPage();

                    var travelInPlacePage = await this.travelInService.GetPlacesAsync(request);

                    if (travelInPlacePage?.TravelInPlaces != null)
                    {
                        // The items returned by the page item's Add are wrapped as detail view
                        // models and appended, each carrying this carousel's FriendlyUrl.
                        this.travelInPlacePageItem
                            .Add(travelInPlacePage, request.Count)
                            .ForEach(p => TravelInPlaceDetails.Add(new TravelInPlaceDetailViewModel(p) { FriendlyUrl = FriendlyUrl }));
                    }
                    else
                    {
                        request.DecrementPage();
                    }
                }
            }
            catch (Exception e)
            {
                // Failures, including a fetch that throws after the page was incremented, are only
                // logged.
                log.WriteLine(e);
            }
        }
        #endregion
    }
}
