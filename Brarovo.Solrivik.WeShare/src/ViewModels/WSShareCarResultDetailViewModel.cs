/*
 * Backs the detail screen for one shared-car advertisement. It loads the advertisement and the
 * current user's request for it, exposes bindable state for asking for seats, and draws a route
 * map into a grid the page supplies. Both public constructors start LoadAdvertisement without
 * awaiting it, so properties fill in after the constructor returns. LoadAdvertisement reads the
 * user, replaces ShareCarItem with a fresh item from the service and, outside express mode,
 * fetches the user's request to set Request, RequestVacancies and the item's state. Sending,
 * deleting and refreshing end by re-running that load or leaving the page, and AddMap reads
 * ShareCarItem's coordinates, so it needs the load to have finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.WeShare.Factory;
using Brarovo.Solrivik.WeShare.Model;
using Brarovo.Solrivik.WeShare.Pages;
using Brarovo.Solrivik.WeShare.Service;
using Brarovo.Solrivik.WeShare.Service.Model;
using Brarovo.Solrivik.WeShare.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace Brarovo.Solrivik.WeShare.ViewModels
{
    public class WSShareCarResultDetailViewModel : WSBaseViewModel
    {
        private ShareCarItem shareCarItem;
        private bool isRequestButtonAvailable;
        private bool isRefreshing;

        private IAdvertisementService advertisementService = DependencyService.Get<IAdvertisementService>();
        private Service.IConfigurationService configurationService = DependencyService.Get<Service.IConfigurationService>();

        /// <summary>
        /// Starts true, so the WhatsApp icon shows until LoadAdvertisement recomputes it from the
        /// advertiser's phone number.
        /// </summary>
        private bool showWhatsappIcon = true;

        /// <summary>
        /// Stays false until LoadAdvertisement has finished both its service calls.
        /// </summary>
        private bool tripCanBeRequested;
        private NextTripRequestItem request;
        /// <summary>
        /// Starts at 1, the floor the decrease handler keeps. DeleteRequestAsync also resets it to
        /// 1.
        /// </summary>
        private int requestVacancies = 1;
        private string reportErrorText;

        /// <summary>
        /// Set by LoadAdvertisement. LoadRequestAdvertisement and WhatsappTappedHandler dereference
        /// it, so both depend on a completed load.
        /// </summary>
        private WeshareUserItem user;

        /// <summary>
        /// Set only by the ShareCarItem constructor, and only when that item is non-null. When
        /// true, the user's request is not fetched and TripCanBeRequested stays false.
        /// </summary>
        private bool isExpressLoad;

        public ShareCarItem ShareCarItem
        {
            get => this.shareCarItem;
            set => this.SetProperty(ref this.shareCarItem, value);
        }

        public bool ShowWhatsappIcon
        {
            get => this.showWhatsappIcon;
            set => this.SetProperty(ref this.showWhatsappIcon, value);
        }

        public bool IsRequestButtonAvailable
        {
            get => this.isRequestButtonAvailable;
            set => this.SetProperty(ref this.isRequestButtonAvailable, value);
        }

        public bool IsRefreshing
        {
            get => this.isRefreshing;
            set => this.SetProperty(ref this.isRefreshing, value);
        }

        public bool TripCanBeRequested
        {
            get => this.tripCanBeRequested;
            set => this.SetProperty(ref this.tripCanBeRequested, value);
        }

        public int RequestVacancies
        {
            get => this.requestVacancies;
            set => this.SetProperty(ref this.requestVacancies, value);
        }

        public NextTripRequestItem Request
        {
            get => this.request;
            set => this.SetProperty(ref this.request, value);
        }

        public string ReportErrorText
        {
            get => this.reportErrorText;
            set => this.SetProperty(ref this.reportErrorText, value);
        }

        public ICommand OnPhoneTappedCommand { get; }
        public ICommand OnEmailTappedCommand { get; }

        public ICommand OnRequestTripButtonClickCommand { get; }
        public ICommand OnWhatsappTappedCommand { get; }
        public ICommand OnIncreaseVacanciesCommand { get; }
        public ICommand OnDecreaseVacanciesCommand { get; }
        public ICommand RefreshCommand { get; }
        public ICommand DeleteRequestCommand { get; }
        public ICommand TapReportErrorCommand { get; }

        /// <summary>
        /// Wires every command and the report label. Both public constructors chain here first, so
        /// the commands exist before any load starts.
        /// </summary>
        private WSShareCarResultDetailViewModel()
        {
            this.OnPhoneTappedCommand = new Command<string>(this.PhoneTappedHandler);
            this.OnEmailTappedCommand = new Command<string>(this.EmailTappedHandler);
            this.OnRequestTripButtonClickCommand = new Command(this.RequestTripButtonHandler);
            this.OnWhatsappTappedCommand = new Command(this.WhatsappTappedHandler);
            this.OnIncreaseVacanciesCommand = new Command(this.OnIncreaseVacanciesCommandHandler);
            this.OnDecreaseVacanciesCommand = new Command(this.OnDecreaseVacanciesCommandHandler);
            this.RefreshCommand = new Command(this.RefreshCommandHandler);
            this.DeleteRequestCommand = new Command(this.DeleteRequestCommandHandler);
            this.TapReportErrorCommand = new Command<ShareCarItem>(this.TapReportErrorCommandHandler);

            this.ReportErrorText = TextResources.generic_report_error.ToTileCase();
        }

        /// <summary>
        /// With a null item nothing loads and the view model stays empty. Otherwise the passed item
        /// is shown at once and then replaced by the one LoadAdvertisement builds from the service.
        /// </summary>
        public WSShareCarResultDetailViewModel(ShareCarItem shareCarItem, bool isExpressLoad = false) : this()
        {
            if (shareCarItem != null)
            {
                this.ShareCarItem = shareCarItem;
                this.isExpressLoad = isExpressLoad;
                // Discarding the awaitable means the constructor returns while the service calls
                // are still running.
                LoadAdvertisement(this.ShareCarItem.AdvertisementId).ConfigureAwait(false);
                // The page view is recorded only on this path, not by the string-id constructor.
                TrackAdvertisement(this.ShareCarItem.AdvertisementId);
            }
        }

        public WSShareCarResultDetailViewModel(string advertisementId, bool isExpressLoad = false) : this()
        {
            LoadAdvertisement(advertisementId).ConfigureAwait(false);
        }

        private void TrackAdvertisement(string advertisementId)
        {
            GoogleAnalyticsService.SetAnalyticsPageView(PageTrackFactory.CreateAdvertisementDetailPageTrack(advertisementId));
        }

        /// <summary>
        /// Fetches the user first, because the ownership check and the request filter both need the
        /// user id. ShareCarItem is then rebuilt from the service, so any state set on the previous
        /// item is lost until LoadRequestAdvertisement sets it again.
        /// </summary>
        private async Task LoadAdvertisement(string advertisementId)
        {
            var user = await this.configurationService.GetUserDataAsync();
            this.user = new WeshareUserItem(user);
            var advertisementResult = await this.advertisementService.GetAdvertisementAsync(advertisementId, new ServiceConfiguration());
            this.ShareCarItem = new ShareCarItem(advertisementResult, null);

            // Zero available seats disables the request button, for example when 0 of 4 seats are
            // left.
            this.IsRequestButtonAvailable = this.ShareCarItem.AvailableVacancies > 0;
            // The icon shows only for a non-empty number that GenericUtils accepts as a mobile
            // phone.
            this.ShowWhatsappIcon = this.ShowWhatsappIcon = !this.ShareCarItem.PhoneNumber.IsNullOrEmpty() && GenericUtils.IsMobilePhone(this.ShareCarItem.PhoneNumber);

            if (!this.isExpressLoad)
            {
                await LoadRequestAdvertisement();
            }

            // Computed after the request lookup. It is false in express mode or when the signed-in
            // user created the advertisement.
            this.TripCanBeRequested = !this.isExpressLoad && this.user.IdWeshareUser != advertisementResult.CreationUser.Id;
        }

        /// <summary>
        /// Looks up the signed-in user's requests for this advertisement and keeps only a standard
        /// one as Request.
        /// </summary>
        private async Task LoadRequestAdvertisement()
        {
            AdvertisementFilter filter = new AdvertisementFilter
            {
                AdvertisementId = this.ShareCarItem.AdvertisementId,
                UserId = this.user.IdWeshareUser
            };

            // Sorting by creationDate DESC puts the newest request first, so First below picks the
            // most recent standard request.
            AdvertisementsPaging paging = new AdvertisementsPaging(new[] { new AdvertisementSorting("creationDate", "DESC") }) { Filter = filter, PageRequest = new AdvertisementPageRequest() };
            var result = await this.advertisementService.GetRequestedAdvertisementsAsync(paging, new ServiceConfiguration());
            // Cleared before the lookup so that, after a delete and reload, an old request does
            // not stay bound when the service returns none.
            this.Request = null;

            if (result != null && result.Results != null && result.Results.Count() > 0)
            {
                // Express requests are dropped, so only a standard request can fill Request and
                // RequestVacancies. If every result is express, Request stays null.
                var requestsResult = result.Results.Select(f => new NextTripRequestItem(f)).Where(f => !f.IsExpressRequest);
                if (requestsResult.Count() > 0)
                {
                    this.Request = requestsResult.First();
                    if (this.Request != null)
                    {
                        // The seat counter shows the number of people already requested, rather
                        // than the default 1.
                        this.RequestVacancies = this.Request.NumberOfPeople;
                    }
                    // The state comes from the raw results whose Type is "STANDAR", not from the
                    // mapped Request item.
                    this.ShareCarItem.State = new State(result.Results.Where(a => a.Type == "STANDAR").First()?.State);
                }
            }
        }

        /// <summary>
        /// Adds either a route map or a fallback message label to gridMap. Without location
        /// permission, or on any exception, it shows the label instead.
        /// </summary>
        public async Task AddMap(Grid gridMap)
        {
            try
            {
                if (await PlatformService.CheckLocationPermissions())
                {
                    var map = new WeShareMap()
                    {
                        IsShowingUser = false,
                        MapType = MapType.Street
                    };

                    MapService service = new MapService();
                    var directions = await service.GetRouteMap(this.ShareCarItem.OriginCoordinates, this.ShareCarItem.DestinyCoordinates);

                    // With at least one route, the first route and its first leg supply the line,
                    // labels and viewport. Otherwise a straight line is drawn from the stored
                    // coordinates.
                    if (directions.routes.Any())
                    {
                        var route = directions.routes[0];

                        List<Position> polyline = MapUtils.DecodePolyline(directions.routes[0].overview_polyline.points);
                        // The midpoint of the route's bounding box becomes the map centre.
                        Position center = GetCenter(route.bounds);
                        // The radius is half the first leg's length, so a leg of 12000 metres
                        // gives a 6000-metre radius around the centre.
                        Distance distance = Distance.FromMeters(route.legs[0].distance.value / 2);

                        foreach (var item in polyline)
                        {
                            map.RouteCoordinates.Add(item);
                        }

                        map.RouteDistance = route.legs[0].distance.text;
                        map.RouteDuration = route.legs[0].duration.text;
                        map.RouteStartAddress = route.legs[0].start_address;
                        map.RouteStartLocation = new Position(route.legs[0].start_location.lat, route.legs[0].start_location.lng);
                        map.RouteEndAddress = route.legs[0].end_address;
                        map.RouteEndLocation = new Position(route.legs[0].end_location.lat, route.legs[0].end_location.lng);

                        map.MoveToRegion(MapSpan.FromCenterAndRadius(center, distance));
                    }
                    else
                    {
                        // Expects "lat,lng" strings. They are parsed with the invariant culture,
                        // so the decimal separator must be a dot.
                        var splittedOriginPoints = this.ShareCarItem.OriginCoordinates.Split(',');
                        var splittedDestinyPoints = this.ShareCarItem.DestinyCoordinates.Split(',');

                        var originPosition = new Position(splittedOriginPoints[0].ToDoubleInvariantCulture(), splittedOriginPoints[1].ToDoubleInvariantCulture());
                        var destinyPosition = new Position(splittedDestinyPoints[0].ToDoubleInvariantCulture(), splittedDestinyPoints[1].ToDoubleInvariantCulture());

                        map.RouteCoordinates.Add(originPosition);
                        // Draws a three-point line: origin, geographic midpoint, destination.
                        map.RouteCoordinates.Add(MapUtils.MidPoint(
                            splittedOriginPoints[0].ToDoubleInvariantCulture(), splittedOriginPoints[1].ToDoubleInvariantCulture(),
                            splittedDestinyPoints[0].ToDoubleInvariantCulture(), splittedDestinyPoints[1].ToDoubleInvariantCulture()));
                        map.RouteCoordinates.Add(destinyPosition);

                        map.RouteDistance = string.Empty;
                        map.RouteDuration = string.Empty;
                        map.RouteStartAddress = this.ShareCarItem.OriginAddress;
                        map.RouteStartLocation = originPosition;
                        map.RouteEndLocation = destinyPosition;
                        map.RouteEndAddress = this.ShareCarItem.DestinyAddress;

                        // Centres on the origin with a fixed 5000-metre radius, since there are no
                        // route bounds to fit.
                        map.MoveToRegion(MapSpan.FromCenterAndRadius(originPosition, Distance.FromMeters(5000)));
                    }

                    // The map is added only after every property is set. An exception earlier
                    // leaves the grid for the catch block to fill.
                    gridMap.Children.Add(map);
                }
                else
                {
                    DrawMapMessageDefault(gridMap);
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex.Message);
                DrawMapMessageDefault(gridMap);
            }
        }

        /// <summary>
        /// The background colour is read by key from the application resources, so that key must be
        /// defined there.
        /// </summary>
        private void DrawMapMessageDefault(Grid gridMap)
        {
            var label = new WeShareLabel
            {
                Text = TextResources.weshare_carshare_no_load_map,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                BackgroundColor = (Color)Application.Current.Resources["StaticColorBorderGrayWeShare"]
            };
            gridMap.Children.Add(label);
        }

        /// <summary>
        /// The IsBusy guard drops repeat taps while a send is running. It sends one STANDAR request
        /// for RequestVacancies people.
        /// </summary>
        private async Task SendRequestAsync()
        {
            try
            {
                if (!IsBusy)
                {
                    IsBusy = true;

                    var selectedRequest = new List<AdvertisementRequest>();
                    selectedRequest.Add(new AdvertisementRequest()
                    {
                        AdvertisementId = this.ShareCarItem.AdvertisementId,
                        Type = "STANDAR",
                        NumberOfPeople = this.RequestVacancies
                    });

                    var result = await this.advertisementService.SendSelectedRequest(selectedRequest, new ServiceConfiguration());
                    // A non-null result counts as success. Null shows the error popup, and the
                    // flow still continues to navigation.
                    if (result != null)
                    {
                        await PopupUtils.ShowMessage(Navigation, TextResources.generic_information_title, TextResources.weshare_request_successfull, TypePopupEnum.INFO);
                    }
                    else
                    {
                        await PopupUtils.ShowMessage(Navigation, TextResources.popup_title_error, TextResources.weshare_request_error, TypePopupEnum.ERROR);
                    }
                    // A page pushed onto a stack is popped after the popup. As the only page, it
                    // reloads in place so the new request shows.
                    if (this.Navigation.NavigationStack.Count() > 1)
                    {
                        await PopAsync();
                    }
                    else
                    {
                        await Reload();
                    }

                    // This runs only for the call that started the send.
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                // IsBusy is reset here too, so the request button works again after a failure.
                log.WriteLine(ex);
                IsBusy = false;
            }
        }

        /// <summary>
        /// Reloads after removal so that Request and TripCanBeRequested reflect the server.
        /// Vacancies reset to 1 afterwards because the lookup sets them only when a request is
        /// found.
        /// </summary>
        private async Task DeleteRequestAsync()
        {
            await this.advertisementService.RemoveRequest(this.request.AdvertisementId);
            await LoadAdvertisement(this.ShareCarItem.AdvertisementId);
            this.RequestVacancies = 1;
        }

        /// <summary>
        /// Drives the pull-to-refresh indicator. The finally block clears it even when the load
        /// throws.
        /// </summary>
        private async Task Reload()
        {
            this.IsRefreshing = true;
            try
            {
                await LoadAdvertisement(this.ShareCarItem.AdvertisementId);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
            finally
            {
                this.IsRefreshing = false;
            }
        }

        private void PhoneTappedHandler(string _phone)
        {
            PlatformService.MakeCall(_phone);
        }

        private void EmailTappedHandler(string _email)
        {
            PlatformService.SendEmail(_email);
        }

        private void WhatsappTappedHandler()
        {
            try
            {
                var message = string.Format(TextResources.weshare_carshare_share_whatsapp_default_message, this.ShareCarItem.OriginAddress, this.ShareCarItem.DestinyAddress);
                // The prefix comes from the signed-in user's IdPaisOrigen and is prepended to the
                // advertiser's stored number.
                string PhoneNumber = PhonePrefix.GetPrefixFromCountry(this.user.IdPaisOrigen) + this.ShareCarItem.PhoneNumber;
                PlatformService.SendToWhatsappNumber(message, PhoneNumber);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Capped at the advertisement's free seats. With 3 available, taps move the count 1 → 2 →
        /// 3, and further taps do nothing.
        /// </summary>
        private void OnIncreaseVacanciesCommandHandler()
        {
            if (this.RequestVacancies < this.ShareCarItem.AvailableVacancies)
            {
                this.RequestVacancies++;
            }
        }

        private void OnDecreaseVacanciesCommandHandler()
        {
            if (this.RequestVacancies > 1)
            {
                this.RequestVacancies--;
            }
        }

        /// <summary>
        /// Fire-and-forget: the command returns at once, and SendRequestAsync handles its own
        /// errors and busy state.
        /// </summary>
        private void RequestTripButtonHandler()
        {
            SendRequestAsync().ConfigureAwait(false);
        }

        private void RefreshCommandHandler()
        {
            Reload().ConfigureAwait(false);
        }

        private void DeleteRequestCommandHandler()
        {
            var popUp = new WSNextTripsRemoveRequestPopupPage();
            // The delete runs only if the popup invokes this callback.
            popUp.BindingContext = new WSNextTripsRemoveRequestPopupViewModel(() => DeleteRequestAsync().ConfigureAwait(false));
            WSRootPage.CurrentRootPage.ShowModalAsync(popUp).ConfigureAwait(false);
        }

        private void TapReportErrorCommandHandler(ShareCarItem item)
        {
            // Uses the advertisement id from the command parameter, not from ShareCarItem.
            var popUp = new WSReportErrorPage() { BindingContext = new WSReportErrorViewModel(item.AdvertisementId) };
            WSRootPage.CurrentRootPage.ShowModalAsync(popUp).ConfigureAwait(false);
        }

        /// <summary>
        /// Averages the corners. For example, northeast lat 40.5 and southwest lat 40.3 give a
        /// centre lat of 40.4, and the same is done for longitude.
        /// </summary>
        private static Position GetCenter(Bounds bounds)
        {
            double lat = (bounds.northeast.lat + bounds.southwest.lat) / 2;
            double lng = (bounds.northeast.lng + bounds.southwest.lng) / 2;
            return new Position(lat, lng);
        }
    }
}
