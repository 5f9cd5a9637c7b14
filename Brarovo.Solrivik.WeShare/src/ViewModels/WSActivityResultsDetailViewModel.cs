/*
 * Backs the detail screen for one activity advertisement. It loads the advertisement, the current
 * user's own request for it and a short list of other online or nearby activities. From there the
 * user can request places, withdraw a request, contact the organiser, view images, report an error
 * or share. Constructing it with an item starts an unawaited chain: fetch user data into user,
 * then the user's request, then the other activities. Many calls are started without awaiting, so
 * results arrive later through bound properties that notify via SetProperty, and several steps
 * assume user and ActivityItem are already set.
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
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.ViewModels
{
    public class WSActivityResultsDetailViewModel : WSBaseViewModel
    {
        /// <summary>
        /// Services are resolved once per instance through DependencyService and shared by every
        /// method below.
        /// </summary>
        private IAdvertisementService advertisementService = DependencyService.Get<IAdvertisementService>();
        private IActivityService activityService = DependencyService.Get<IActivityService>();
        private Service.IConfigurationService configurationService = DependencyService.Get<Service.IConfigurationService>();

        private ActivityItem activityItem;
        private string activityId;
        private IList<ActivityItem> otherActivityItems;
        /// <summary>
        /// Starts true, so the icon shows until LoadAdvertisement checks the phone number; the
        /// ActivityItem constructor does not recompute it.
        /// </summary>
        private bool showWhatsappIcon = true;
        private bool isRequestButtonAvailable;
        private bool isRefreshing;
        private bool activityCanBeRequested;
        private bool isOtherActivityItems;
        /// <summary>
        /// Places the user wants to request. The decrease handler keeps it at 1 or more and the
        /// increase handler stops it at AvailableVacancies. It is replaced by NumberOfPeople when
        /// an existing request is found.
        /// </summary>
        private int requestVacancies = 1;
        private MyAreaRequestItem request;
        private string reportErrorText;
        /// <summary>
        /// Derived as RecurrentDaysRowHeight times the number of recurrence dates, e.g. 3 dates ×
        /// 20 = 60.
        /// </summary>
        private int recurrentDaysHeightRequest;
        private int recurrentDaysRowHeight = 20;
        private bool activityHasState;
        /// <summary>
        /// Built from configuration user data and null until GetRequestAndOthers or
        /// LoadAdvertisement assigns it; LoadRequestAdvertisement and WhatsappTappedHandler read
        /// it.
        /// </summary>
        private WeshareUserItem user;
        /// <summary>
        /// Set by ImageTapped and cleared by FinishLoad about a second later, so rapid repeat taps
        /// open only one viewer.
        /// </summary>
        private bool isAlreadyTapped;
        /// <summary>
        /// Paging and filter rebuilt by CreateFilterPage for the other-activities query;
        /// LoadRequestAdvertisement uses its own local variable of the same name, not this field.
        /// </summary>
        private AdvertisementsPaging advertisementsPaging;
        private IList<AdvertisementFieldFilter> filters;
        /// <summary>
        /// When null, CreateFilterPage uses only the online or location filter plus the category,
        /// with no extra group or keywords.
        /// </summary>
        private ActivityFilterTerms filterListPage;
        /// <summary>
        /// Extra filter group copied from filterListPage.AdditionalFilterList; reset to null at the
        /// start of each CreateFilterPage call.
        /// </summary>
        private IList<AdvertisementFieldFilter> aditionalFilters;

        public ActivityItem ActivityItem
        {
            get { return activityItem; }
            set { SetProperty(ref activityItem, value); }
        }

        /// <summary>
        /// The My Area entry this screen was opened from, if any. After a successful request,
        /// SendRequestAsync updates its count and status flags in place, so the caller's list shows
        /// the new state.
        /// </summary>
        public MyAreaRequestItem MyAreaRequestItemOrigin { get; set; }

        public string ActivityId
        {
            get { return activityId; }
            set { SetProperty(ref activityId, value); }
        }

        public IList<ActivityItem> OtherActivityItems
        {
            get { return otherActivityItems; }
            set { SetProperty(ref otherActivityItems, value); }
        }

        public bool ShowWhatsappIcon
        {
            get { return showWhatsappIcon; }
            set { SetProperty(ref showWhatsappIcon, value); }
        }

        /// <summary>
        /// Set only in LoadAdvertisement, true when the reloaded item has at least one available
        /// vacancy.
        /// </summary>
        public bool IsRequestButtonAvailable
        {
            get { return isRequestButtonAvailable; }
            set { SetProperty(ref isRequestButtonAvailable, value); }
        }

        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set { SetProperty(ref isRefreshing, value); }
        }

        /// <summary>
        /// False when the current user's id equals the advertisement creator's id, so users cannot
        /// request their own activity.
        /// </summary>
        public bool ActivityCanBeRequested
        {
            get { return activityCanBeRequested; }
            set { SetProperty(ref activityCanBeRequested, value); }
        }

        public bool IsOtherActivityItems
        {
            get { return isOtherActivityItems; }
            set { SetProperty(ref isOtherActivityItems, value); }
        }

        public int RequestVacancies
        {
            get { return requestVacancies; }
            set { SetProperty(ref requestVacancies, value); }
        }

        public MyAreaRequestItem Request
        {
            get { return request; }
            set { SetProperty(ref request, value); }
        }

        public string ReportErrorText
        {
            get { return reportErrorText; }
            set { SetProperty(ref reportErrorText, value); }
        }

        public int RecurrentDaysHeightRequest
        {
            get { return recurrentDaysHeightRequest; }
            set { SetProperty(ref recurrentDaysHeightRequest, value); }
        }

        public int RecurrentDaysRowHeight
        {
            get { return recurrentDaysRowHeight; }
            set { SetProperty(ref recurrentDaysRowHeight, value); }
        }

        /// <summary>
        /// Mirrors ActivityItem.State.HasState after each request lookup.
        /// </summary>
        public bool ActivityHasState
        {
            get { return activityHasState; }
            set { SetProperty(ref activityHasState, value); }
        }

        #region Commands
        public ICommand OnPhoneTappedCommand { get; }

        public ICommand OnEmailTappedCommand { get; }

        public ICommand OnRequestActivityButtonClickCommand { get; }

        public ICommand OnWhatsappTappedCommand { get; }

        public ICommand RefreshCommand { get; }

        public ICommand DeleteRequestCommand { get; }

        public ICommand OnIncreaseVacanciesCommand { get; }

        public ICommand OnDecreaseVacanciesCommand { get; }

        public ICommand ImageTappedCommand { get; private set; }

        public ICommand TapReportErrorCommand { get; }

        public ICommand OtherActivityTapCommand { get; }

        public ICommand OnShareFriendCommand { get; }
        #endregion

        #region Constructors
        /// <summary>
        /// Wires every command but loads no data. An instance built this way needs ActivityId set
        /// and ReloadAdvertisement called to show anything.
        /// </summary>
        public WSActivityResultsDetailViewModel()
        {
            OnPhoneTappedCommand = new Command<string>(PhoneTappedHandler);
            OnEmailTappedCommand = new Command<string>(EmailTappedHandler);
            OnRequestActivityButtonClickCommand = new Command(RequestActivityButtonHandler);
            OnWhatsappTappedCommand = new Command(WhatsappTappedHandler);
            DeleteRequestCommand = new Command(DeleteRequestCommandHandler);
            OnIncreaseVacanciesCommand = new Command(OnIncreaseVacanciesCommandHandler);
            OnDecreaseVacanciesCommand = new Command(OnDecreaseVacanciesCommandHandler);
            ImageTappedCommand = new Command<string>(ImageTapped);
            TapReportErrorCommand = new Command<ActivityItem>(TapReportErrorCommandHandler);
            OtherActivityTapCommand = new Command<ActivityItem>(OtherActivityTapCommandHandler);
            OnShareFriendCommand = new Command<ActivityItem>(OnShareFriendCommandHandler);
            RefreshCommand = new Command(RefreshCommandHandler);
            ReportErrorText = TextResources.generic_report_error.ToTileCase();
        }

        /// <summary>
        /// Shows the passed item at once and sizes the recurrence list from it, then refreshes
        /// request and related data in the background. A null item leaves the view model empty, as
        /// the default constructor does.
        /// </summary>
        public WSActivityResultsDetailViewModel(ActivityItem activityItem) : this()
        {
            if (activityItem != null)
            {
                ActivityItem = activityItem;
                if (ActivityItem.RecurrenceDates != null)
                {
                    RecurrentDaysHeightRequest = RecurrentDaysRowHeight * ActivityItem.RecurrenceDates.Count();
                }
                // Constructors cannot await, so the load runs without waiting. It must run before
                // anything that reads user, because GetRequestAndOthers is where user is usually
                // first assigned.
                GetRequestAndOthers(ActivityItem.AdvertisementId).ConfigureAwait(false);
                TrackAdvertisement(ActivityItem.AdvertisementId);
            }
        }

        /// <summary>
        /// The chained constructor runs first with the request's Advertisement, so loading has
        /// already started when MyAreaRequestItemOrigin is assigned. myAreaRequestItem must not be
        /// null, because its Advertisement is read before any check.
        /// </summary>
        public WSActivityResultsDetailViewModel(MyAreaRequestItem myAreaRequestItem) : this(myAreaRequestItem.Advertisement)
        {
            this.MyAreaRequestItemOrigin = myAreaRequestItem;
        }
        #endregion

        /// <summary>
        /// Re-fetches by the current item's id, or by ActivityId when no item exists yet. When both
        /// are missing it does nothing.
        /// </summary>
        public async Task ReloadAdvertisement()
        {
            if (ActivityItem != null)
            {
                await LoadAdvertisement(ActivityItem.AdvertisementId);
            }
            else if (!string.IsNullOrEmpty(ActivityId))
            {
                await LoadAdvertisement(ActivityId);
            }
        }

        /// <summary>
        /// Records an analytics page view for this advertisement's detail page.
        /// </summary>
        private void TrackAdvertisement(string advertisementId)
        {
            var pageTrack = PageTrackFactory.CreateAdvertisementDetailPageTrack(advertisementId);
            GoogleAnalyticsService.SetAnalyticsPageView(pageTrack);
        }

        /// <summary>
        /// Always replaces user with fresh configuration data. It then awaits the request lookup,
        /// which reads user.IdWeshareUser, and only then starts the other-activities load without
        /// waiting for it.
        /// </summary>
        private async Task GetRequestAndOthers(string advertisementId)
        {
            var userInfo = await configurationService.GetUserDataAsync(null);
            user = new WeshareUserItem(userInfo);
            await LoadRequestAdvertisement(advertisementId);
            LoadOtherActivityItems().ConfigureAwait(false);
        }

        /// <summary>
        /// Replaces the bound ActivityItem with one built from the service response and derives the
        /// button, WhatsApp and request flags from it. user is fetched only if still null, because
        /// ActivityCanBeRequested compares its id with the creator's id.
        /// </summary>
        private async Task LoadAdvertisement(string advertisementId)
        {
            if (user == null)
            {
                user = new WeshareUserItem(await configurationService.GetUserDataAsync(null));
            }
            var result = await activityService.GetAdvertisementAsync(advertisementId, new ServiceConfiguration());
            ActivityItem = new ActivityItem(result, null);
            // Started without waiting, so Request, State and ActivityHasState may change after
            // this method returns; it writes into the new ActivityItem assigned just above.
            LoadRequestAdvertisement(advertisementId).ConfigureAwait(false);
            //Recurrent visual
            if (ActivityItem.RecurrenceDates != null)
            {
                RecurrentDaysHeightRequest = RecurrentDaysRowHeight * ActivityItem.RecurrenceDates.Count();
            }
            // Example: AvailableVacancies 0 hides the request button, while 3 shows it.
            IsRequestButtonAvailable = ActivityItem.AvailableVacancies > 0;
            // WhatsApp is offered only for a non-empty number that GenericUtils.IsMobilePhone
            // accepts.
            ShowWhatsappIcon = !ActivityItem.PhoneNumber.IsNullOrEmpty() && GenericUtils.IsMobilePhone(ActivityItem.PhoneNumber);
            ActivityCanBeRequested = user.IdWeshareUser != result.CreationUser.Id;
        }

        /// <summary>
        /// Queries the current user's requests on this advertisement, sorted newest first by
        /// creationDate. It takes the first as Request and copies its NumberOfPeople into
        /// RequestVacancies. The item's State comes from the first result of type STANDAR, the type
        /// SendRequestAsync sends. With no results, State is built from null and ActivityHasState
        /// follows it.
        /// </summary>
        private async Task LoadRequestAdvertisement(string advertisementId)
        {
            var filter = new AdvertisementFilter();
            filter.AdvertisementId = advertisementId;
            filter.UserId = user.IdWeshareUser;
            // Descending creationDate order makes First() below the most recent request.
            AdvertisementsPaging advertisementsPaging = new AdvertisementsPaging(new AdvertisementSorting[] { new AdvertisementSorting("creationDate", "DESC") })
            {
                Filter = filter,
                PageRequest = new AdvertisementPageRequest()
            };
            var result = await activityService.GetRequestedAdvertisementsAsync(advertisementsPaging, new ServiceConfiguration());
            if (result != null && result.Results != null && result.Results.Count() > 0)
            {
                var listAdvertisments = result.Results.Select(advertisement => new MyAreaRequestItem(advertisement));
                if (listAdvertisments.Count() > 0)
                {
                    Request = listAdvertisments.First();
                    if (Request != null)
                    {
                        RequestVacancies = Request.NumberOfPeople;
                    }
                    ActivityItem.State = new State(result.Results.Where(a => a.Type == "STANDAR").First()?.State);
                    ActivityHasState = ActivityItem.State.HasState;
                }
            }
            else
            {
                ActivityItem.State = new State(null);
                ActivityHasState = ActivityItem.State.HasState;
            }
        }

        #region Others Activities
        /// <summary>
        /// Fills OtherActivityItems with up to five advertisements from the filtered query,
        /// excluding the current one. Each item gets its subcategory and a language flag. Any
        /// exception is only logged, and OtherActivityItems then keeps its previous value.
        /// </summary>
        private async Task LoadOtherActivityItems(bool invalidateCache = false)
        {
            try
            {
                CreateFilterPage();
                // Cached results are used unless invalidateCache is true; the callers in this
                // class use the default false.
                var result = await advertisementService.GetAdvertisementsAsync(advertisementsPaging, new ServiceConfiguration { UseCache = true, InvalidateCache = invalidateCache });

                var activityListItems = new List<ActivityItem>();
                if (result?.Results != null && result != null && result.Results.Count() > 0)
                {
                    //Take 5 without ActivityItem
                    var list = result.Results.Where(e => e.Id != ActivityItem.AdvertisementId).Take(5);
                    // Others are listed only when at least two remain after exclusion; with zero
                    // or one, the list stays empty and IsOtherActivityItems becomes false.
                    if (list.Count() > 1)
                    {
                        foreach (var item in list)
                        {
                            var activityItem = new ActivityItem(item, null);
                            // One category lookup is awaited per item, in turn. The last
                            // subcategory whose Key equals the item's subcategory Key becomes its
                            // Category.
                            var category = await activityService.GetCategoryFieldsAsync(((Category)item.Category).Id, false);
                            foreach (var subcategory in category.Subcategories)
                            {
                                if (subcategory != null && item.Subcategory != null && item.Subcategory.Key.Equals(subcategory.Key))
                                {
                                    activityItem.Category = new SubcategoryItem(subcategory);
                                }
                            }
                            // Marks a language activity when the subcategory's DefaultText equals
                            // the languageCategoryId value from the WeShare configuration
                            // dictionary.
                            if (activityItem.Category != null && activityItem.Category.DefaultText == ((Dictionary<string, object>)ConfigurationFacade.Configuration.WeShare)["languageCategoryId"].ToString())
                            {
                                activityItem.IsLanguageActivity = true;
                            }
                            activityListItems.Add(activityItem);
                        }

                    }
                }
                // Always assigns a list, possibly empty, so bindings never see null after a
                // successful run.
                OtherActivityItems = activityListItems;
                IsOtherActivityItems = OtherActivityItems.IsNotNullOrEmpty();
            }
            catch (Exception ex)
            {
                log.WriteLine(ex.StackTrace);
            }
        }

        /// <summary>
        /// Rebuilds filters and advertisementsPaging from scratch on every call, so no filter
        /// carries over from an earlier load. The query gets an online or location filter, an
        /// optional extra group from filterListPage, the configured activity category,
        /// AvailablesVacancies 1, optional keywords and newest-first sorting.
        /// </summary>
        private void CreateFilterPage()
        {
            filters = new List<AdvertisementFieldFilter>();
            Place place = null;
            if (!ActivityItem.IsOnlineActivity)
            {
                // LocationCoordinates is split on a comma as "lat,lng"; e.g. "40.4,-3.7" gives lat
                // "40.4" and lng "-3.7". These are wrapped in a geometry.location object for
                // Place. place stays null for online activities, which never use it.
                var coordinate = ActivityItem.LocationCoordinates.Split(',');
                place = new Place(JObject.FromObject(new
                {
                    geometry = new
                    {
                        location = new
                        {
                            lat = coordinate[0],
                            lng = coordinate[1]
                        }
                    }
                }));
            }
            aditionalFilters = null;
            advertisementsPaging = new AdvertisementsPaging();
            IList<IList<AdvertisementFieldFilter>> additionalAdvertisementFieldFilters = null;

            if (filterListPage != null)
            {
                foreach (AdvertisementFieldFilter item in filterListPage.FilterList)
                    filters.Add(item);

                if (filterListPage.AdditionalFilterList != null && filterListPage.AdditionalFilterList.Count() > 0)
                {
                    aditionalFilters = new List<AdvertisementFieldFilter>();
                    foreach (AdvertisementFieldFilter item in filterListPage.AdditionalFilterList)
                        aditionalFilters.Add(item);
                    if (!ActivityItem.IsOnlineActivity)
                    {
                        // When an extra group exists for an offline activity, it also receives the
                        // location filter with the value 15 given as text, the same value used in
                        // the main filters.
                        aditionalFilters.Add(FilterUtils.AddCoordinateFilter("location", place, 15.ToString()));
                    }
                }

                // Online activities are matched with other online ones; offline ones are matched
                // by location around this activity's coordinates.
                if (ActivityItem.IsOnlineActivity)
                {
                    filters.Add(new AdvertisementFieldFilter()
                    {
                        Key = "online",
                        Value = true,
                        Type = "CHECK"
                    });
                }
                else
                {
                    filters.Add(FilterUtils.AddCoordinateFilter("location", place, 15.ToString()));
                }
            }
            else
            {
                // Same online-or-location rule, applied when there is no filterListPage.
                if (ActivityItem.IsOnlineActivity)
                {
                    filters.Add(new AdvertisementFieldFilter()
                    {
                        Key = "online",
                        Value = true,
                        Type = "CHECK"
                    });
                }
                else
                {
                    filters.Add(FilterUtils.AddCoordinateFilter("location", place, 15.ToString()));
                }
            }

            // The extra filters become a single group inside a list of groups, which is the shape
            // AdditionalAdvertisementFieldFilters takes.
            if (aditionalFilters != null)
            {
                additionalAdvertisementFieldFilters = new List<IList<AdvertisementFieldFilter>>();
                additionalAdvertisementFieldFilters.Add(aditionalFilters);
            }

            advertisementsPaging.Filter = new AdvertisementFilter()
            {
                IdCategory = ((Dictionary<string, object>)ConfigurationFacade.Configuration.WeShare)["activityCategoryId"].ToString(),
                AdvertisementFieldFilters = filters,
                AvailablesVacancies = 1
            };

            // Left unset when no extra group was built.
            if (!additionalAdvertisementFieldFilters.IsNullOrEmpty())
            {
                advertisementsPaging.Filter.AdditionalAdvertisementFieldFilters = additionalAdvertisementFieldFilters;
            }

            if (filterListPage != null && !string.IsNullOrEmpty(filterListPage.KeysWords))
            {
                advertisementsPaging.Filter.Keywords = filterListPage.KeysWords;
            }
            else
            {
                // Keywords are cleared explicitly when filterListPage is null or has no keywords.
                advertisementsPaging.Filter.Keywords = null;
            }

            var sortings = new AdvertisementSorting[] { new AdvertisementSorting("creationDate", "DESC") };
            advertisementsPaging.PageRequest = AdvertisementPageRequest.CreateWithSorting(sortings);
        }
        #endregion

        #region MAP
        /// <summary>
        /// Adds a centered white label with the map-not-loaded text to gridMap. Its background
        /// color is read from application resources by key.
        /// </summary>
        private void DrawMapMessageDefault(Grid gridMap)
        {
            Label laberMap = new WeShareLabel
            {
                Text = TextResources.weshare_carshare_no_load_map,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                BackgroundColor = (Color)Application.Current.Resources["StaticColorBorderGrayWeShare"],
            };
            gridMap.Children.Add(laberMap);
        }
        #endregion

        #region Request Activities
        /// <summary>
        /// Sends one STANDAR request for RequestVacancies places, treating a non-null result as
        /// success, and shows a matching popup. It then goes back if a page lies below, or reloads
        /// this screen if not. IsBusy makes repeat taps do nothing while a send runs.
        /// </summary>
        private async Task SendRequestAsync()
        {
            try
            {
                if (!IsBusy)
                {
                    IsBusy = true;
                    var listRquests = new List<AdvertisementRequest>();
                    listRquests.Add(new AdvertisementRequest()
                    {
                        AdvertisementId = this.ActivityItem.AdvertisementId,
                        Type = "STANDAR",
                        NumberOfPeople = RequestVacancies
                    });

                    var result = await activityService.SendSelectedRequest(listRquests, new ServiceConfiguration());
                    if (result != null)
                    {
                        await PopupUtils.ShowMessage(Navigation, TextResources.generic_information_title, TextResources.weshare_request_successfull, TypePopupEnum.INFO, false);
                        //Update MyAreaRequestItem
                        if (this.MyAreaRequestItemOrigin != null)
                        {
                            this.MyAreaRequestItemOrigin.NumberOfPeople = RequestVacancies;
                            this.MyAreaRequestItemOrigin.IsPending = true;
                            this.MyAreaRequestItemOrigin.IsConfirmed = this.MyAreaRequestItemOrigin.IsRejected = this.MyAreaRequestItemOrigin.IsApproved = false;
                        }
                    }
                    else
                    {
                        await PopupUtils.ShowMessage(Navigation, TextResources.popup_title_error, TextResources.weshare_request_error, TypePopupEnum.ERROR, false);
                    }
                    // A stack of more than one page means there is a page to return to; a lone
                    // page reloads in place instead.
                    if (Navigation.NavigationStack.Count() > 1)
                    {
                        await PopAsync();
                    }
                    else
                    {
                        await Reload();
                    }

                    IsBusy = false;
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
                // Reset here too, so a failed send does not leave the button blocked.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Removes the request, awaits a fresh advertisement, reruns the request and
        /// other-activities chain without waiting, and resets the counter to 1. It reads the
        /// request field, so a request must have been loaded first.
        /// </summary>
        private async Task DeleteRequestAsync()
        {
            await activityService.RemoveRequest(request.AdvertisementId);
            await LoadAdvertisement(ActivityItem.AdvertisementId);
            GetRequestAndOthers(ActivityItem.AdvertisementId).ConfigureAwait(false);
            RequestVacancies = 1;
        }

        /// <summary>
        /// Shows the refresh indicator while the advertisement is re-fetched. The follow-up chain
        /// is not awaited, so IsRefreshing is cleared before it finishes. Errors are logged only.
        /// </summary>
        private async Task Reload()
        {
            IsRefreshing = true;
            try
            {
                await LoadAdvertisement(ActivityItem.AdvertisementId);
                GetRequestAndOthers(ActivityItem.AdvertisementId).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
            finally
            {
                IsRefreshing = false;
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Opens the images starting at item, using a platform IImageViewerService when one is
        /// registered and a modal carousel page otherwise; both receive a copy of
        /// ActivityItem.ImageList. Further taps are ignored until FinishLoad resets the guard.
        /// </summary>
        public void ImageTapped(string item)
        {
            if (!isAlreadyTapped)
            {
                isAlreadyTapped = true;
                var imagesList = new List<string>(ActivityItem.ImageList);
                var imagesListCopy = new List<string>();
                imagesListCopy.AddRange(imagesList);

                var iImageViewerService = DependencyService.Get<IImageViewerService>();
                if (iImageViewerService != null)
                {
                    iImageViewerService.View(imagesListCopy, item, null);
                    FinishLoad();
                }
                else
                {
                    Page infografiaModalPage = new WSCarouselImagesPage { BindingContext = new WSCarouselImagesViewModel(imagesListCopy, item) };
                    // The guard is released only after the modal finishes showing, then after
                    // FinishLoad's one-second delay.
                    WSRootPage.CurrentRootPage.ShowModalAsync(infografiaModalPage).ContinueWith(arg => FinishLoad()).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Waits 1000 ms before accepting another image tap.
        /// </summary>
        private async Task FinishLoad()
        {
            await Task.Delay(1000);
            isAlreadyTapped = false;
        }

        private void PhoneTappedHandler(string _phone)
        {
            PlatformService.MakeCall(_phone);
        }

        private void EmailTappedHandler(string _email)
        {
            PlatformService.SendEmail(_email);
        }

        /// <summary>
        /// Formats the default message with the event name and puts the dial prefix for the user's
        /// country of origin directly before the organiser's phone number. Any exception is logged
        /// and the tap then has no effect.
        /// </summary>
        private void WhatsappTappedHandler()
        {
            try
            {
                var message = string.Format(TextResources.weshare_activity_share_whatsapp_default_message, ActivityItem.EventName);
                var formattedEnvParticipationPhone = PhonePrefix.GetPrefixFromCountry(user.IdPaisOrigen) + ActivityItem.PhoneNumber;
                PlatformService.SendToWhatsappNumber(message, formattedEnvParticipationPhone);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Starts the send without waiting, so the command returns at once; IsBusy inside
        /// SendRequestAsync handles repeat taps.
        /// </summary>
        private void RequestActivityButtonHandler()
        {
            SendRequestAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Asks for confirmation in a modal; deletion runs only through the callback handed to the
        /// popup's view model.
        /// </summary>
        private void DeleteRequestCommandHandler()
        {
            var removeRequestPopup = new WSMyAreaRemoveRequestPopupPage
            {
                BindingContext = new WSMyAreaRemoveRequestPopupViewModel(() =>
                {
                    DeleteRequestAsync().ConfigureAwait(false);
                })
            };
            WSRootPage.CurrentRootPage.ShowModalAsync(removeRequestPopup).ConfigureAwait(false);
        }

        /// <summary>
        /// Example: with 3 available places, taps go 1 → 2 → 3, and further taps keep 3.
        /// </summary>
        private void OnIncreaseVacanciesCommandHandler()
        {
            if (RequestVacancies < ActivityItem.AvailableVacancies)
            {
                RequestVacancies++;
            }
        }

        /// <summary>
        /// Stops at 1, so a request is never for zero places.
        /// </summary>
        private void OnDecreaseVacanciesCommandHandler()
        {
            if (RequestVacancies > 1)
            {
                RequestVacancies--;
            }
        }

        /// <summary>
        /// Opens the report-error modal for the tapped item's advertisement id.
        /// </summary>
        private void TapReportErrorCommandHandler(ActivityItem item)
        {
            var reportErrorrPopup = new WSReportErrorPage
            {
                BindingContext = new WSReportErrorViewModel(item.AdvertisementId)
            };
            WSRootPage.CurrentRootPage.ShowModalAsync(reportErrorrPopup).ConfigureAwait(false);
        }

        /// <summary>
        /// Pushes a new detail page whose view model starts its own loading in its constructor.
        /// </summary>
        private void OtherActivityTapCommandHandler(ActivityItem item)
        {
            PushAsync(new WSActivityResultsDetailPage { BindingContext = new WSActivityResultsDetailViewModel(item) }).ConfigureAwait(false);
        }

        /// <summary>
        /// Opens the share modal for the tapped item's advertisement id.
        /// </summary>
        void OnShareFriendCommandHandler(ActivityItem item)
        {
            var shareFriendPopup = new WSShareFriendPage
            {
                BindingContext = new WSShareFriendPageViewModel(item.AdvertisementId)
            };
            WSRootPage.CurrentRootPage.ShowModalAsync(shareFriendPopup).ConfigureAwait(false);
        }

        /// <summary>
        /// Pull-to-refresh entry point, which starts Reload without waiting.
        /// </summary>
        private void RefreshCommandHandler()
        {
            Reload().ConfigureAwait(false);
        }
        #endregion
    }
}
