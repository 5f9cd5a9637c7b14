/*
 * Backs a form that publishes a new activity advertisement or republishes a stored one, holding
 * each field as a bindable property that raises change notifications through SetProperty.
 * Construction starts the category, language and user-data loads without waiting for them. The
 * ActivityItem constructor then also copies the stored activity into the form, downloading its
 * images one at a time. Location comes from the caller or the device geolocator, photos from
 * camera or gallery, and dates from a recurrence modal whose callback, OnRecurrenceApply, turns
 * the choice into characteristic entries. Publishing validates the inputs, builds an Advertisement
 * and an AdvertisementForm with characteristics and an image diff, refreshes a token, sends the
 * form and closes the page on success.
 */
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Enums;
using Brarovo.Solrivik.Comun.Exceptions;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.WeShare.ContentViews;
using Brarovo.Solrivik.WeShare.Model;
using Brarovo.Solrivik.WeShare.Pages;
using Brarovo.Solrivik.WeShare.Service;
using Brarovo.Solrivik.WeShare.Service.Model;
using Brarovo.Solrivik.WeShare.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace Brarovo.Solrivik.WeShare.ViewModels
{
    public class WSPublishActivityViewModel : WSBaseViewModel
    {
        Logger Log = LoggerFactory.GetLogger(typeof(WSPublishActivityViewModel));
        /// <summary>
        /// Both services are resolved once, when the view model is created; the loads, the image
        /// downloads and the publish path all go through activityService.
        /// </summary>
        Service.IConfigurationService configurationService = DependencyService.Get<Service.IConfigurationService>();
        IActivityService activityService = DependencyService.Get<IActivityService>();
        private string headerImage;
        private Place originPlace;

        private string originSearchText;

        private string eventName;
        private string eventAttendees;
        private string eventDescription;

        private ObservableCollection<GalleryImage> images;
        private bool galleryImageVisible;

        private int galleryImageHeight;

        /// <summary>
        /// Starts true so the origin error stays hidden until ValidateData first finds a missing
        /// place.
        /// </summary>
        private bool isOriginValid = true;

        /// <summary>
        /// Starts true so the missing-photo warning stays hidden before ValidateData runs;
        /// ValidateData and the Images setter set it back to true.
        /// </summary>
        private bool isPhoto = true;
        private RangeEnabledObservableCollection<LanguageItem> languages;
        private RangeEnabledObservableCollection<WSPickerItem> subcategories;
        private WSPickerItem subcategorySelected;
        public string HeaderImage
        {
            get
            {
                return this.headerImage;
            }
            set
            {
                this.SetProperty(ref this.headerImage, value);
            }
        }
        public Place OriginPlace
        {
            get
            {
                return this.originPlace;
            }
            set
            {
                this.SetProperty(ref this.originPlace, value);
            }
        }
        public string OriginSearchText
        {
            get
            {
                return this.originSearchText;
            }
            set
            {
                this.SetProperty(ref this.originSearchText, value);
            }
        }

        public string EventName
        {
            get
            {
                return this.eventName;
            }
            set
            {
                this.SetProperty(ref this.eventName, value);
            }
        }
        public string EventAttendees
        {
            get
            {
                return this.eventAttendees;
            }
            set
            {
                this.SetProperty(ref this.eventAttendees, value);
            }
        }
        public string EventDescription
        {
            get
            {
                return this.eventDescription;
            }
            set
            {
                this.SetProperty(ref this.eventDescription, value);
            }
        }

        public ObservableCollection<GalleryImage> Images
        {
            get { return images; }
            set
            {
                SetProperty(ref this.images, value);
                // Visibility and height are recomputed only when the whole collection is assigned,
                // not when items are added, so code that adds images then reassigns Images. An
                // empty collection hides the gallery and leaves the last height in place.
                GalleryImageVisible = value.Any();
                if (value.Any())
                {
                    // Rows of four thumbnails, each row counted as 105, capped at 220: 5 images
                    // give Ceiling(5/4) = 2 rows, 2 × 105 = 210; 9 images give 3 rows, 315, capped
                    // to 220.
                    GalleryImageHeight = (int)Math.Min(220, Math.Ceiling((double)value.Count() / 4) * (100 + 5));
                    IsPhoto = true;
                }
            }
        }

        public bool GalleryImageVisible
        {
            get
            {
                return this.galleryImageVisible;
            }
            set
            {
                this.SetProperty(ref this.galleryImageVisible, value);
            }
        }

        public int GalleryImageHeight
        {
            get
            {
                return this.galleryImageHeight;
            }
            set
            {
                this.SetProperty(ref this.galleryImageHeight, value);
            }
        }

        public bool IsOriginValid
        {
            get
            {
                return this.isOriginValid;
            }
            set
            {
                this.SetProperty(ref this.isOriginValid, value);
            }
        }

        public bool IsPhoto
        {
            get
            {
                return isPhoto;
            }
            set
            {
                this.SetProperty(ref this.isPhoto, value);
            }
        }

        public RangeEnabledObservableCollection<LanguageItem> Languages
        {
            get
            {
                return this.languages;
            }
            set
            {
                this.SetProperty(ref this.languages, value);
            }
        }

        public RangeEnabledObservableCollection<WSPickerItem> Subcategories
        {
            get
            {
                return this.subcategories;
            }
            set
            {
                this.SetProperty(ref this.subcategories, value);
            }
        }

        public WSPickerItem SubcategorySelected
        {
            get
            {
                return this.subcategorySelected;
            }
            set
            {
                this.SetProperty(ref this.subcategorySelected, value);
            }
        }

        private string contactName;
        public string ContactName
        {
            get
            {
                return contactName;
            }
            set
            {
                this.SetProperty(ref this.contactName, value);
            }
        }

        private string contactSurname;
        public string ContactSurname
        {
            get
            {
                return contactSurname;
            }
            set
            {
                this.SetProperty(ref this.contactSurname, value);
            }
        }

        private string contactEmail;
        public string ContactEmail
        {
            get
            {
                return contactEmail;
            }
            set
            {
                this.SetProperty(ref this.contactEmail, value);
            }
        }

        private string contactPhone;
        public string ContactPhone
        {
            get
            {
                return contactPhone;
            }
            set
            {
                this.SetProperty(ref this.contactPhone, value);
            }
        }

        private bool isOnline;
        public bool IsOnline
        {
            get
            {
                return isOnline;
            }
            set
            {
                this.SetProperty(ref this.isOnline, value);
            }
        }

        private bool isPunctualActivity = true;
        public bool IsPunctualActivity
        {
            get
            {
                return isPunctualActivity;
            }
            set
            {
                this.SetProperty(ref this.isPunctualActivity, value);
            }
        }

        private bool isRecurrentActivity;
        public bool IsRecurrentActivity
        {
            get
            {
                return isRecurrentActivity;
            }
            set
            {
                this.SetProperty(ref this.isRecurrentActivity, value);
            }
        }

        /// <summary>
        /// Starts true; ValidateData sets it false when no recurrence is chosen, and only
        /// OnRecurrenceApply sets it true again.
        /// </summary>
        private bool isRecurrenceValid = true;
        public bool IsRecurrenceValid
        {
            get
            {
                return isRecurrenceValid;
            }
            set
            {
                this.SetProperty(ref this.isRecurrenceValid, value);
            }
        }

        private Advertisement advertisement;
        public Advertisement Advertisement
        {
            get
            {
                return advertisement;
            }
            set
            {
                this.SetProperty(ref this.advertisement, value);
            }
        }

        /// <summary>
        /// Shown until a recurrence is applied; OnRemoveTappedCommandHandler restores this same
        /// text.
        /// </summary>
        private string recurrenceSelectedTitle = TextResources.weshare_publish_activity_event_recurrence;    
        public string RecurrenceSelectedTitle
        {
            get
            {
                return recurrenceSelectedTitle;
            }
            set
            {
                this.SetProperty(ref this.recurrenceSelectedTitle, value);
            }
        }

        private ActivityRecurrence activityRecurrence;
        public ActivityRecurrence ActivityRecurrence
        {
            get
            {
                return activityRecurrence;
            }
            set
            {
                this.SetProperty(ref this.activityRecurrence, value);
                // Keeps IsActivityRecurrence in step with the value: any non-null recurrence marks
                // the form as having one, null clears it.
                IsActivityRecurrence = value != null;
            }
        }

        private ObservableCollection<Characteristic> recurrenceCharacteristics;
        public ObservableCollection<Characteristic> RecurrenceCharacteristics
        {
            get
            {
                return recurrenceCharacteristics;
            }
            set
            {
                this.SetProperty(ref this.recurrenceCharacteristics, value);
            }
        }

        /// <summary>
        /// Backing field for IsActivityRecurrence, written both through that property and through
        /// the ActivityRecurrence setter.
        /// </summary>
        private bool isRecurrenceCharacteristics;
        public bool IsActivityRecurrence
        {
            get
            {
                return isRecurrenceCharacteristics;
            }
            set
            {
                this.SetProperty(ref this.isRecurrenceCharacteristics, value);
            }
        }

        private bool isLanguageActivity;
        public bool IsLanguageActivity
        {
            get
            {
                return isLanguageActivity;
            }
            set
            {
                this.SetProperty(ref this.isLanguageActivity, value);
            }
        }

        private bool isRecurrenceText = true;
        public bool IsRecurrenceText
        {
            get
            {
                return isRecurrenceText;
            }
            set
            {
                this.SetProperty(ref this.isRecurrenceText, value);
            }
        }

        private string recurrenceFrecuency = "Martes";
        public string RecurrenceFrecuency
        {
            get
            {
                return recurrenceFrecuency;
            }
            set
            {
                this.SetProperty(ref this.recurrenceFrecuency, value);
            }
        }

        private string recurrenceSchedule;
        public string RecurrenceSchedule
        {
            get
            {
                return recurrenceSchedule;
            }
            set
            {
                this.SetProperty(ref this.recurrenceSchedule, value);
            }
        }

        private string recurrenceStart;
        public string RecurrenceStart
        {
            get
            {
                return recurrenceStart;
            }
            set
            {
                this.SetProperty(ref this.recurrenceStart, value);
            }
        }

        /// <summary>
        /// Filled either from a stored activity by GetRecurrenceDates(dates) or from the list the
        /// recurrence modal passes to OnRecurrenceApply; the parameterless GetRecurrenceDates
        /// serializes it for publishing.
        /// </summary>
        private ObservableCollection<ActivityRecurrence> recurrenceDates;
        public ObservableCollection<ActivityRecurrence> RecurrenceDates
        {
            get
            {
                return recurrenceDates;
            }
            set
            {
                this.SetProperty(ref this.recurrenceDates, value);
            }
        }

        /// <summary>
        /// Computed by SetRecurrentDaysHeightRequest from the number of recurrence entries.
        /// </summary>
        private int recurrentDaysHeightRequest;
        public int RecurrentDaysHeightRequest
        {
            get
            {
                return recurrentDaysHeightRequest;
            }
            set
            {
                this.SetProperty(ref this.recurrentDaysHeightRequest, value);
            }
        }

        /// <summary>
        /// LoadLanguagesAsync replaces this start value once the language list is known.
        /// </summary>
        private int languagesHeightRequest = 220;
        public int LanguagesHeightRequest
        {
            get
            {
                return languagesHeightRequest;
            }
            set
            {
                this.SetProperty(ref this.languagesHeightRequest, value);
            }
        }

        /// <summary>
        /// Per-row height used by SetRecurrentDaysHeightRequest, counted once for each entry and
        /// once more for the header row.
        /// </summary>
        private int recurrentDaysRowHeight = 25;
        public int RecurrentDaysRowHeight
        {
            get
            {
                return recurrentDaysRowHeight;
            }
            set
            {
                this.SetProperty(ref this.recurrentDaysRowHeight, value);
            }
        }

        /// <summary>
        /// Language keys of a stored activity; whichever of LoadLanguagesAsync and
        /// SetActivityItemData runs later ticks the matching LanguageItem entries.
        /// </summary>
        private IEnumerable<Option> langOptions;
        public IEnumerable<Option> LangOptions
        {
            get
            {
                return langOptions;
            }
            set
            {
                this.SetProperty(ref this.langOptions, value);
            }
        }

        public ICommand GetLocationCommand { get; }
        public ICommand AddPhotoCommand { get; }
        public ICommand OnPublishButtonClickCommand { get; }
        public ICommand GalleryImageTappedCommand { get; }
        public ICommand RecurrenceSelectedCommand { get; }
        public ICommand OnEditTappedCommand { get; }
        public ICommand OnRemoveTappedCommand { get; }
        public ICommand OnSelectCategoryCommand { get; }

        private WeshareUserItem user;

        /// <summary>
        /// Wires each command to a handler that starts its async work without awaiting it, then
        /// seeds empty state and starts three loads that fill the form later.
        /// </summary>
        public WSPublishActivityViewModel()
        {
            GetLocationCommand = new Command<string>(GetLocationCommandHandler);
            AddPhotoCommand = new Command(AddPhotoCommandHandler);
            OnPublishButtonClickCommand = new Command<WSPublishActivityPage>(OnPublishButtonClickCommandHandler);
            GalleryImageTappedCommand = new Command<string>(GalleryImageTappedCommandHandler);
            RecurrenceSelectedCommand = new Command<string>(RecurrenceSelectedCommandHandler);
            OnEditTappedCommand = new Command(OnEditTappedCommandHandler);
            OnRemoveTappedCommand = new Command(OnRemoveTappedCommandHandler);
            OnSelectCategoryCommand = new Command(OnSelectCategoryCommandHandler);

            // Characteristics starts empty here; CreatePublishCharacteristics replaces it on every
            // publish attempt.
            Advertisement = new Advertisement();
            Characteristics = new List<Characteristic>();
            // The null-conditional chain passes null to GetWelcomeImageURL when no welcome image
            // is configured for this screen.
            HeaderImage = configurationService.GetWelcomeImageURL(WelcomeConfiguration.Welcome?.ImagesWsActivitiesPublish?.FirstOrDefault());
            // Assigned through the setter so GalleryImageVisible is false from the start.
            Images = new ObservableCollection<GalleryImage>();

            // These three tasks are started and not awaited, so the constructor returns before any
            // of them finishes and their results arrive in whatever order the service calls
            // complete; exceptions they raise are not observed here.
            LoadCategoriesAsync().ConfigureAwait(false);
            LoadLanguagesAsync().ConfigureAwait(false);
            LoadUserDataAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Used when the caller already holds a place; the base constructor's loads still run, then
        /// the origin text and place are preset.
        /// </summary>
        public WSPublishActivityViewModel(Place originPlace, string originAddress) : this()
        {
            IsLoadData = true;
            OriginSearchText = originAddress;
            OriginPlace = originPlace;
        }

        public WSPublishActivityViewModel(ActivityItem item) : this()
        {
            if (item != null)
            {
                ActivityItemOrigin = item;

                // Not awaited and started after the loads from this(), so Languages, the user data
                // and this copy can land in either order; both this method and LoadLanguagesAsync
                // tick languages to cover that.
                SetActivityItemData(item).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Null for a new activity; when set, it drives the edit-only rules: the attendee check,
        /// reusing the advertisement Id, the vacancy counts and reloading the item after
        /// publishing.
        /// </summary>
        public ActivityItem ActivityItemOrigin { get; private set; }

        private List<Characteristic> Characteristics { get; set; }

        private async Task LoadCategoriesAsync()
        {
            RangeEnabledObservableCollection<WSPickerItem> subcategoryList = new RangeEnabledObservableCollection<WSPickerItem>();
            // Fetches the category fields for the configured activity category; LoadLanguagesAsync
            // makes the same call separately.
            var categoryFields = await activityService.GetCategoryFieldsAsync(ConfigurationFacade.Configuration.WeShare["activityCategoryId"].ToString());

            // With no subcategories in the response, Subcategories stays null.
            if (categoryFields.Subcategories != null)
            {
                // DefaultText is kept on each item because the language-category test compares it
                // with the configured languageCategoryId.
                subcategoryList.AddRange(categoryFields.Subcategories.Select(x => new WSPickerItem { Id = x.Key, Title = x.Name.ToString(), DefaultText = x.Name.DefaultText }));
                this.Subcategories = subcategoryList;
            }
        }

        private async Task LoadLanguagesAsync()
        {
            RangeEnabledObservableCollection<LanguageItem> languageList = new RangeEnabledObservableCollection<LanguageItem>();
            var categoryFields = await activityService.GetCategoryFieldsAsync(ConfigurationFacade.Configuration.WeShare["activityCategoryId"].ToString());

            if (categoryFields.Fields != null)
            {
                // Only the field keyed "languages" supplies options; without it the list stays
                // empty.
                var languageField = categoryFields.Fields.Where(x => x.Key == "languages").FirstOrDefault();

                if (languageField != null)
                    languageList.AddRange(languageField.Options.Select(x => new LanguageItem { Key = x.Key, Name = x.Name.ToString() }));
            }

            // Covers the case where SetActivityItemData set LangOptions before this load finished,
            // so stored languages are still ticked.
            if(LangOptions != null)
            {
                foreach (var lang in LangOptions)
                {
                    // A stored language key that is missing from the service list is skipped.
                    var language = languageList.FirstOrDefault(x => x.Key == lang.Key);
                    if (language != null)
                        language.IsChecked = true;
                }
            }

            // Up to three languages take 55 each, four or more are capped at 220: 2 languages give
            // 110, 0 give 0.
            if (languageList.Count() < 4)
                LanguagesHeightRequest = languageList.Count() * 55;
            else
                LanguagesHeightRequest = 220;

            // Assigned after the ticks so the page receives the finished list in one property
            // change.
            this.Languages = languageList;
        }

        private async Task LoadUserDataAsync()
        {
            var currentUser = await configurationService.GetUserDataAsync();
            user = new WeshareUserItem(currentUser);

            // Falls back to Name when FirstName is blank.
            ContactName = !string.IsNullOrWhiteSpace(user.FirstName) ? user.FirstName : user.Name;
            // A null or empty middle name still leaves the separating space in front of the last
            // name.
            ContactSurname = user.MiddleName + " " + user.LastName;
            // Prefers the stored activity's contact data, but ActivityItemOrigin may not be set
            // yet when this runs; SetActivityItemData writes these two fields again from the item.
            ContactPhone = ActivityItemOrigin?.PhoneNumber ?? user.Telephone;
            ContactEmail = ActivityItemOrigin?.Email ?? user.Email;
        }

        private async Task SetActivityItemData(ActivityItem item)
        {
            // An expired activity keeps none of its images, so no downloads start and
            // UpdateFormImages has no server list to diff against.
            if(item.IsExpired)
            {
                item.ImageList = null;
                item.OriginImageList = null;
            }

            IsLoadData = true;

            OriginSearchText = item.LocationAddress;
            if (!item.IsOnlineActivity)
            {
                // LocationCoordinates is split as "latitude,longitude" and the parts are placed in
                // the same geometry.location shape that GetLocationAsync builds for Place.
                var coordinates = item.LocationCoordinates.Split(',');

                JObject placeData = JObject.FromObject(new
                {
                    geometry = new
                    {
                        location = new
                        {
                            lat = coordinates[0],
                            lng = coordinates[1]
                        }
                    }
                });

                OriginPlace = new Place(placeData);
            }

            EventName = item.EventName;
            EventDescription = item.EventDescription;
            // Rebuilt from the stored category rather than picked from Subcategories, which may
            // not be loaded yet.
            SubcategorySelected = new WSPickerItem { Id = item.Category.Key, Title = item.Category.Name, DefaultText = item.Category.DefaultText };
            // Stored as text for the entry field; CreateAdvertisement parses it back with
            // int.Parse.
            EventAttendees = item.Vacancies.ToString();

            // An expired activity loses both flags, so the user has to pick new dates before
            // publishing.
            IsRecurrentActivity = !item.IsExpired && item.IsRecurrentActivity;
            IsPunctualActivity = !item.IsExpired && item.IsPunctualActivity;

            IsOnline = item.IsOnlineActivity;
            IsLanguageActivity = false;

            // Same language-category test as OnSelectCategoryCommandHandler: the subcategory's
            // DefaultText against the configured languageCategoryId.
            if (this.SubcategorySelected.DefaultText == ConfigurationFacade.Configuration.WeShare["languageCategoryId"].ToString())
            {
                IsLanguageActivity = true;
                LangOptions = item.LangOptions;

                // Ticks items only if Languages is already loaded; otherwise LoadLanguagesAsync
                // ticks them from LangOptions.
                foreach (var lang in LangOptions)
                {
                    if (Languages != null)
                    {
                        var lenguage = Languages.FirstOrDefault(x => x.Key == lang.Key);
                        if (lenguage != null)
                        {
                            lenguage.IsChecked = true;
                        }
                    }
                }
            }

            // For a recurrent activity the stored dates become RecurrenceDates and the list height
            // is sized to them before OnRecurrenceApply runs below.
            if (IsRecurrentActivity)
            {
                RecurrenceSelectedTitle = TextResources.weshare_publish_activity_recurrent;
                RecurrenceDates = GetRecurrenceDates(item.RecurrenceDates);
                SetRecurrentDaysHeightRequest();
            }
            else if (IsPunctualActivity)
            {
                RecurrenceSelectedTitle = TextResources.weshare_publish_activity_puntual;
            }

            // Skipped for an expired activity, so ActivityRecurrence stays null and ValidateData
            // rejects the form until dates are chosen.
            if(!item.IsExpired)
            {
                try
                {
                    // WeekDayKey takes the first stored key or "", and "" matches none of the
                    // seven keys in OnRecurrenceApply, giving an empty weekdays option list.
                    // PickerItemSelected chooses which title OnRecurrenceApply shows.
                    ActivityRecurrence = new ActivityRecurrence
                    {
                        StartDate = item.StartDate,
                        StartTime = item.StartTime,
                        EndDate = item.EndDate,
                        EndTime = item.EndTime,
                        IsPunctualActivity = IsPunctualActivity,
                        IsRecurrentActivity = IsRecurrentActivity,
                        WeekDayKey = item.WeekDaysKeys != null ? item.WeekDaysKeys[0] : "",
                        PickerItemSelected = IsPunctualActivity ? "isPunctual" : "isRecurrent"
                    };
                }
                catch(Exception e)
                {
                    // On failure ActivityRecurrence keeps its previous value, and
                    // OnRecurrenceApply returns at once if that is null.
                    Log.WriteLine("WSPublishActivityViewModel::SetActivityItemData - " + e.Message);
                }

                // Called without a list, so OnRecurrenceApply keeps the RecurrenceDates set above
                // instead of replacing them.
                OnRecurrenceApply(ActivityRecurrence);
            }

            // Overwrites whatever LoadUserDataAsync put in these fields with the stored activity's
            // contact data.
            ContactPhone = item.PhoneNumber;
            ContactEmail = item.Email;

            if (item.ImageList != null)
            {
                // Images are downloaded one after another; the name is the last path segment, so
                // ".../a/b.jpg" gives "b.jpg", and the image matching HeaderImage becomes the
                // favorite.
                foreach (string url in item.ImageList)
                {
                    string[] urlDivided = url.Split('/');
                    string imageName = urlDivided.Last();
                    bool isFavorite = url.Equals(item.HeaderImage);
                    string adsType = ConfigurationFacade.Configuration.WeShare["activityCategoryId"].ToString();
                    var imageArray = await activityService.GetAdvertisementImage(adsType, item.AdvertisementId, imageName);
                    var imageAsBytes = imageArray;             

                    // Images is changed on the main thread; reassigning it fires the setter so
                    // visibility and height follow each added image.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Images.Add(new GalleryImage{ 
                            ImageId = imageName,
                            Source = ImageSource.FromStream(() => new MemoryStream(imageAsBytes)),
                            ImageAsBytes = imageAsBytes,
                            Favorite = isFavorite
                        });

                        Images = new ObservableCollection<GalleryImage>(Images);
                    });                    
                }
            }
        }

        private async Task<bool> CheckLocationPermission()
        {
            return await PlatformService.CheckLocationPermissions();
        }

        /// <summary>
        /// Fills the origin from the device position and its reverse-geocoded address once location
        /// permission is granted; any failure along the way is logged and leaves the origin
        /// unchanged.
        /// </summary>
        public async Task GetLocationAsync(string typeLocation)
        {
            try
            {
                var has = await CheckLocationPermission();
                if (has)
                {
                    IGeolocator locator = CrossGeolocator.Current;
                    // The Geolocator plugin takes this accuracy in meters.
                    locator.DesiredAccuracy = 5000;

                    // Waits up to 2000 ms for a fresh fix when geolocation is enabled, otherwise
                    // or on a null result uses the last known position.
                    Plugin.Geolocator.Abstractions.Position pos = locator.IsGeolocationEnabled ? await locator.GetPositionAsync(TimeSpan.FromMilliseconds(2000)) : null;
                    //Ultima direccion conocida
                    if (pos == null)
                        pos = await locator.GetLastKnownLocationAsync();

                    Address addressData = null;

                    // First() throws when no address comes back; the catch below logs it.
                    var addresses = await locator.GetAddressesForPositionAsync(pos, null);
                    addressData = addresses.First();
                    // Takes the first address that has a street, falling back to the first address
                    // when none has one.
                    foreach (var candidate in addresses)
                    {
                        //Elimina de la lista direcciones que salgan con la calle vacía
                        if (string.IsNullOrEmpty(candidate.Thoroughfare))
                            continue;

                        addressData = candidate;
                        break;
                    }

                    JObject placeData = JObject.FromObject(new
                    {
                        geometry = new
                        {
                            location = new
                            {
                                lat = pos.Latitude,
                                lng = pos.Longitude
                            }
                        }
                    });

                    // Street and locality are added only when present, the country always: a
                    // street, locality and country give "street, locality, country", while an
                    // address with no street gives "locality, country".
                    List<string> address = new List<string>();

                    if (!string.IsNullOrEmpty(addressData.Thoroughfare))
                        address.Add($"{addressData.Thoroughfare}");

                    if (!string.IsNullOrEmpty(addressData.Locality))
                        address.Add($"{addressData.Locality}");

                    address.Add($"{addressData.CountryName}");

                    // Set whenever an address was resolved, even when typeLocation is not
                    // "Origin".
                    IsSetCurrentLocation = true;

                    // Only the "Origin" type writes the result into the form.
                    if (typeLocation == "Origin")
                    {
                        OriginPlace = new Place(placeData);
                        OriginSearchText = MapUtils.ReplaceSpecialAddress(string.Join(", ", address));
                    }
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        private async Task OpenImageDialogAsync()
        {
            try
            {
                // Returns the tapped label; cancel or dismissal matches neither localized option
                // below, so nothing happens.
                var action = await AlertUtils.DisplayActionSheet(TextResources.weshare_publish_activity_image_select,
                                                                 TextResources.cancel,
                                                                 null,
                                                                 new string[] { TextResources.weshare_publish_activity_image_cam,
                                                                                TextResources.weshare_publish_activity_image_gallery });

                if (action == TextResources.weshare_publish_activity_image_cam)
                {
                    // Not awaited; SelectImage itself refuses to start while another selection is
                    // in progress.
                    SelectImage(ImageOrigin.Camera).ConfigureAwait(false);
                }
                else if (action == TextResources.weshare_publish_activity_image_gallery)
                {
                    SelectImage(ImageOrigin.Gallery).ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// Guards the check-and-set of SelectingImage so two quick taps cannot both open a picker.
        /// </summary>
        private object lockObject = new object();

        private bool SelectingImage { get; set; }

        private async Task SelectImage(ImageOrigin imageOrigin)
        {
            // A second call while a selection is running returns here without doing anything.
            lock (lockObject)
            {
                if (SelectingImage)
                    return;

                SelectingImage = true;
            }

            try
            {
                List<byte[]> imagesAsBytes = new List<byte[]>();

                switch (imageOrigin)
                {
                    case ImageOrigin.Camera:
                        // Without camera permission, or when the camera returns null, the list
                        // stays empty and nothing is added.
                        if (await DependencyService.Get<IPlatformService>().CheckCameraPermission())
                        {
                            var bytes = await DependencyService.Get<IPicturePickerService>().GetImageFromCameraAsync();
                            if (bytes != null)
                            {
                                imagesAsBytes.Add(bytes);
                            }
                        }

                        break;
                    case ImageOrigin.Gallery:
                        if (await DependencyService.Get<IPlatformService>().CheckReadExternalStoragePermissions())
                        {
                            imagesAsBytes.AddRange(await DependencyService.Get<IPicturePickerService>().GetImageStreamsAsync(20));
                        }

                        break;
                }

                if (imagesAsBytes.Any())
                {
                    // A single null entry discards the whole batch, so either every picked image
                    // is added or none is.
                    if (imagesAsBytes.All(ib => ib != null))
                    {
                        foreach (byte[] imageAsBytes in imagesAsBytes)
                        {
                            AddImage(imageAsBytes);
                        }

                        // Opens the gallery editor with the grown collection and replaces Images
                        // with what it returns, which fires the setter and resizes the gallery.
                        Images = await WSImageGalleryPage.EditImages(Navigation, Images);
                    }
                }
            }
            catch (Exception e)
            {
                Log.WriteLine(e);
            }
            finally
            {
                // Cleared even after an exception so later selections can start.
                SelectingImage = false;
            }
        }

        private void AddImage(byte[] imageAsBytes)
        {
            // The first image added to an empty gallery becomes the favorite, which
            // UpdateFormImages sends as the main image.
            Images.Add(new GalleryImage
            {
                Favorite = !Images.Any(),
                ImageAsBytes = imageAsBytes
            });
        }

        /// <summary>
        /// Runs every check without stopping at the first failure, so every invalid field can show
        /// its own error, and returns false if any check failed.
        /// </summary>
        private bool ValidateData(IEnumerable<WSAbstractInput> ValidationInputList)
        {
            bool isValid = true;

            // Reset before checking so an origin error clears once a place is set or the activity
            // is marked online.
            IsOriginValid = true;
            if (OriginPlace == null && !IsOnline)
            {
                IsOriginValid = false;
                isValid = false;
            }

            // Every input is validated, not just up to the first invalid one; invalid WSEntry
            // fields are also logged by placeholder.
            foreach (WSAbstractInput wSInput in ValidationInputList)
            {
                if (!wSInput.Validate())
                {
                    isValid = false;
                    if (wSInput is WSEntry)
                    {
                        WSEntry entry = (WSEntry)wSInput;
                        log.WriteLine("Invalid field: " + entry.Placeholder);
                    }
                }
            }

            if (ActivityItemOrigin != null)
            {
                // A value that does not parse counts as 0: with 3 people already signed up, "2" or
                // "abc" fails and "3" passes.
                _ = int.TryParse(EventAttendees, out int vacancies);
                if (ActivityItemOrigin.Assistants > vacancies)
                {
                    isValid = false;
                    PopupUtils.ShowMessage(Navigation, TextResources.popup_title_error, TextResources.weshare_activity_attendes_invalid, TypePopupEnum.ERROR).ConfigureAwait(false);
                }
            }
            
            IsPhoto = true;
            // At least one image is required.
            if (!Images.Any())
            {
                IsPhoto = false;
                isValid = false;                
            }

            // A recurrence is required; IsRecurrenceValid is only set false here, and
            // OnRecurrenceApply sets it back.
            if (ActivityRecurrence == null)
            {
                IsRecurrenceValid = false;
                isValid = false;
            }

            return isValid;
        }

        /// <summary>
        /// Publishes the form: validates it, builds the advertisement and its form, sends them and
        /// closes the page on success, showing a popup for either outcome.
        /// </summary>
        private async Task CreateAdvertisement(IList<WSAbstractInput> inputs)
        {
            // IsBusy blocks a second publish while one is running; every path below sets it back
            // to false.
            if (!IsBusy)
            {
                IsBusy = true;

                if (ValidateData(inputs))
                {
                    try
                    {
                        // The expiry is the recurrence end date at its end hour and minute with
                        // seconds zeroed, and it is sent as milliseconds through
                        // GenericUtils.GetDateTimeMiliseconds.
                        DateTime endDate = new DateTime(this.ActivityRecurrence.EndDate.Year,
                            this.ActivityRecurrence.EndDate.Month,
                            this.ActivityRecurrence.EndDate.Day,
                            this.ActivityRecurrence.EndTime.Hours,
                            this.ActivityRecurrence.EndTime.Minutes,
                            0);

                        // An expired activity is sent without its old advertisement id, so the
                        // form carries no Id.
                        if (this.ActivityItemOrigin != null && this.ActivityItemOrigin.IsExpired)
                        {
                            this.ActivityItemOrigin.AdvertisementId = null;
                        }
                        
                        var city = OriginSearchText;
                        // Online activities send "-" as the city instead of the origin text.
                        if (isOnline)
                            city = "-";

                        // Id and the vacancy counts come from ActivityItemOrigin; for a new
                        // activity they are null because the nullable arithmetic yields null.
                        // Editing with 10 attendees and 4 assistants sends 6 available and 4
                        // occupied. int.Parse throws on non-numeric text, which the catch below
                        // logs.
                        Advertisement =
                            new Advertisement
                            {
                                Category = new CategoryDetail { Id = ConfigurationFacade.Configuration.WeShare["activityCategoryId"].ToString() },
                                Language = LocalizeService.GetLanguage(),
                                Country = new Country { Id = user.Country.IdCountry },
                                City = city,
                                ContactPerson = ContactName + " " + ContactSurname,
                                Email = ContactEmail,
                                PhoneNumber = ContactPhone,
                                Type = "COMPARTO",
                                Vacancies = int.Parse(EventAttendees),
                                Characteristics = CreatePublishCharacteristics(),

                                Title = EventName,
                                Description = EventDescription,
                                
                                ExpiryDate = GenericUtils.GetDateTimeMiliseconds(endDate),
                                Id = this.ActivityItemOrigin?.AdvertisementId,
                            
                                AvailablesVacancies = int.Parse(EventAttendees) - this.ActivityItemOrigin?.Assistants,
                                OccupiedVacancies = this.ActivityItemOrigin?.Assistants
                            };

                        AdvertisementForm advertisementForm = new AdvertisementForm(Advertisement);
                        // The subcategory is sent by the selected picker item's Id.
                        advertisementForm.Subcategory = new SubcategoryForm { Key = SubcategorySelected.Id };

                        // The stored activity's server images are put on the advertisement before
                        // UpdateFormImages, which diffs the current gallery against them.
                        if(this.ActivityItemOrigin?.OriginImageList != null)
                        {
                            this.advertisement.Images = this.ActivityItemOrigin.OriginImageList;
                            advertisementForm.Images = this.ActivityItemOrigin.OriginImageList;
                        }

                        UpdateFormImages(this.advertisement, advertisementForm);

                        // The token call runs before the create call; a null result from the
                        // create call shows the error popup instead of closing the page.
                        await activityService.CreateOrUpdateToken(new ServiceConfiguration() { AvoidPopupException = true });
                        var result = await activityService.CreateAdvertisement(advertisementForm, new ServiceConfiguration() { AvoidPopupException = true });

                        if (result != null)
                        {
                            if(this.ActivityItemOrigin != null && !this.ActivityItemOrigin.IsExpired)
                            {
                                // Only a non-expired item is reloaded from the result, since an
                                // expired one was sent as a new advertisement.
                                this.ActivityItemOrigin?.Reload(result);
                            }

                            await PopupUtils.ShowMessage(Navigation, TextResources.generic_information_title, TextResources.tda_pantalla_myAdvertisementsDetail_publish_success_message, TypePopupEnum.INFO);


                            // Leaves the page only after the success popup has been awaited.
                            await PopAsync();
                        }
                        else
                        {
                            await PopupUtils.ShowMessage(Navigation, TextResources.popup_title_error, TextResources.weshare_publish_error, TypePopupEnum.ERROR);
                        }

                        IsBusy = false;
                    }
                    catch (Exception e)
                    {
                        log.WriteLine(e);
                        IsBusy = false;
                    }
                }
                else
                {
                    IsBusy = false;
                }
            }           
        }

        /// <summary>
        /// Opens the gallery editor at the tapped image and replaces Images with the edited
        /// collection it returns.
        /// </summary>
        private async Task NavigateToGallery(int selectedIndex)
        {
            try
            {
                Images = await WSImageGalleryPage.EditImages(Navigation, Images, selectedIndex);
            }
            catch (Exception e)
            {
                Log.WriteLine(e);
            }
        }

        /// <summary>
        /// Fills the form's image lists by diffing the gallery against the advertisement's server
        /// images, read from the advertisement field that CreateAdvertisement has just set. With
        /// server ids {a, b} and a gallery holding a dirty a plus one picked image, the picked
        /// image goes to ImagesData, b to ImagesRemoved and a to UpdatedImagesData.
        /// </summary>
        private void UpdateFormImages(Advertisement advertisement, AdvertisementForm advertisementForm)
        {
            // With server images, only gallery images whose ImageId is not among them are
            // uploaded, as jpeg base64 data URLs; without server images every gallery image is
            // uploaded.
            if (this.advertisement.Images != null && this.advertisement.Images.Collection != null)
            {
                foreach (GalleryImage image in Images.Where(x => !this.advertisement.Images.Collection.Contains(x.ImageId)))
                {
                    advertisementForm.ImagesData.Add("data:image/jpeg;base64," + Convert.ToBase64String(image.ImageAsBytes));
                }
            }
            else
            {
                foreach (GalleryImage image in Images)
                {
                    advertisementForm.ImagesData.Add("data:image/jpeg;base64," + Convert.ToBase64String(image.ImageAsBytes));
                }
            }

            // Starts a fresh list, so only ids missing from the current gallery are reported as
            // removed.
            advertisementForm.ImagesRemoved = new List<string>();

            if (this.advertisement.Images != null && this.advertisement.Images.Collection != null)
            {
                foreach (string id in this.advertisement.Images.Collection.Where(x => !Images.Select(y => y.ImageId).Contains(x)))
                {
                    advertisementForm.ImagesRemoved.Add(id);
                }
            }

            // Images flagged Dirty are sent again under their existing ImageId.
            foreach (GalleryImage updatedImage in Images.Where(x => x.Dirty))
            {
                advertisementForm.UpdatedImagesData.Add(updatedImage.ImageId, "data:image/jpeg;base64," + Convert.ToBase64String(updatedImage.ImageAsBytes));
            }

            // The favorite's position in the gallery becomes MainIndex; with no favorite the main
            // image is left unset.
            GalleryImage mainImage = Images.FirstOrDefault(x => x.Favorite);
            if (mainImage != null)
            {
                advertisementForm.Images.MainIndex = Images.IndexOf(mainImage);
                advertisementForm.MainImage = mainImage.ImageId;
            }
        }

        /// <summary>
        /// Opens the recurrence modal with the current recurrence and its list; the modal reports
        /// the user's choice through OnRecurrenceApply.
        /// </summary>
        public async Task NavigateToRecurrenceModalAsync(ActivityRecurrence activityRecurrence,
            ObservableCollection<ActivityRecurrence> listRecurrences)
        {
            // IsBusy keeps a second tap from opening another modal while this one is being shown.
            if (!IsBusy)
            {
                try
                {
                    IsBusy = true;

                    // The recurrence view model receives OnRecurrenceApply as its callback, and
                    // the page title is carried over.
                    var page = new WSPublishActivityRecurrencePage
                    {
                        BindingContext = new WSPublishActivityRecurrenceViewModel(
                            activityRecurrence, listRecurrences, this.Navigation,
                            new Action<ActivityRecurrence, ObservableCollection<ActivityRecurrence>>(OnRecurrenceApply))
                        {
                            Title = this.Title
                        }
                    };

                    await WSRootPage.CurrentRootPage.ShowModalAsync(page);
                }
                catch (Exception e)
                {
                    log.WriteLine(e);
                }
                finally
                {
                    IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Turns a chosen recurrence into form state: titles, flags, the characteristic entries
        /// sent on publish and the date and hour texts on the page. A null recurrence changes
        /// nothing.
        /// </summary>
        private void OnRecurrenceApply(ActivityRecurrence aRecurrence, ObservableCollection<ActivityRecurrence> listRecurrences = null)
        {
            if (aRecurrence == null)
                return;

            // Rebuilt on each apply so entries from an earlier choice do not carry over.
            RecurrenceCharacteristics = new ObservableCollection<Characteristic>();
            ActivityRecurrence = aRecurrence;

            if (aRecurrence.PickerItemSelected == "isPunctual")
            {
                RecurrenceSelectedTitle = TextResources.weshare_publish_activity_puntual;
            }
            else
            {
                RecurrenceSelectedTitle = TextResources.weshare_publish_activity_recurrent;
            }

            IsActivityRecurrence = true;
            IsPunctualActivity = aRecurrence.IsPunctualActivity;
            IsRecurrentActivity = aRecurrence.IsRecurrentActivity;
            IsRecurrenceValid = true;

            // Start and end combine the date with the hour and minute of the time, seconds zeroed,
            // and are marked UTC before conversion to milliseconds.
            DateTime start = new DateTime(aRecurrence.StartDate.Year, aRecurrence.StartDate.Month, aRecurrence.StartDate.Day,
                                       aRecurrence.StartTime.Hours, aRecurrence.StartTime.Minutes, 0, DateTimeKind.Utc);

            DateTime end = new DateTime(aRecurrence.EndDate.Year, aRecurrence.EndDate.Month, aRecurrence.EndDate.Day,
                                        aRecurrence.EndTime.Hours, aRecurrence.EndTime.Minutes, 0, DateTimeKind.Utc);

            // startDate and startDateTime carry the same millisecond value and differ only in
            // field type; endDate and endDateTime likewise.
            RecurrenceCharacteristics.Add(CreateCharacteristic("startDate", "DATE", GenericUtils.GetDateTimeMiliseconds(start)
                                                              .ToString()));
            RecurrenceCharacteristics.Add(CreateCharacteristic("startDateTime", "TIME", GenericUtils.GetDateTimeMiliseconds(start)
                                                              .ToString()));

            RecurrenceCharacteristics.Add(CreateCharacteristic("endDate", "DATE", GenericUtils.GetDateTimeMiliseconds(end)
                                                              .ToString()));
            RecurrenceCharacteristics.Add(CreateCharacteristic("endDateTime", "TIME", GenericUtils.GetDateTimeMiliseconds(end)
                                                              .ToString()));

            RecurrenceCharacteristics.Add(CreateCharacteristic("isPunctual", "CHECK", aRecurrence.IsPunctualActivity));
            RecurrenceCharacteristics.Add(CreateCharacteristic("isRecurrent", "CHECK", aRecurrence.IsRecurrentActivity));
            
            // Only one of the seven keys L, M, X, J, V, S and D adds an option; any other key,
            // such as the "" set for activities without stored week days, leaves the weekdays
            // option list empty.
            List<Option> weekDays = new List<Option>();
            var weekDayKey = aRecurrence.WeekDayKey;
            if (weekDayKey.Equals("L"))
            {
                weekDays.Add(new Option { Key = weekDayKey });
            }
            else if (weekDayKey.Equals("M"))
            {
                weekDays.Add(new Option { Key = weekDayKey });
            }
            else if (weekDayKey.Equals("X"))
            {
                weekDays.Add(new Option { Key = weekDayKey });
            }
            else if (weekDayKey.Equals("J"))
            {
                weekDays.Add(new Option { Key = weekDayKey });
            }
            else if (weekDayKey.Equals("V"))
            {
                weekDays.Add(new Option { Key = weekDayKey });
            }
            else if (weekDayKey.Equals("S"))
            {
                weekDays.Add(new Option { Key = weekDayKey });
            }
            else if (weekDayKey.Equals("D"))
            {
                weekDays.Add(new Option { Key = weekDayKey });
            }

            RecurrenceCharacteristics.Add(CreateCharacteristic("weekdays", "MULTIPLE", "", weekDays));
            RecurrenceCharacteristics.Add(CreateCharacteristic("isRecurrent", "CHECK", IsRecurrentActivity));

            // Dates are shown as dd/MM/yy; when start and end give the same text only one date is
            // shown, otherwise "start - end".
            var stringStartDay = start.ToString("dd/MM/yy").ToTileCase();
            var stringEndDay = end.ToString("dd/MM/yy").ToTileCase();
            if (string.Equals(stringStartDay, stringEndDay))
            {
                RecurrenceStart = string.Format("{0}", stringStartDay);
            }
            else
            {
                RecurrenceStart = string.Format("{0} - {1}", stringStartDay, stringEndDay);
            }

            var startHour = WeShareUtils.GetHourFormattedFromDateTime(start);
            var endHour = WeShareUtils.GetHourFormattedFromDateTime(end);
            
            // A non-empty list from the modal replaces RecurrenceDates, resizes its list and
            // clears IsPunctualActivity; a null or empty list keeps the current dates.
            if (listRecurrences.IsNotNullOrEmpty())
            {
                RecurrenceDates = listRecurrences;

                SetRecurrentDaysHeightRequest();

                IsPunctualActivity = false;
            }

            // The schedule text is "start hour - end hour" as formatted by
            // WeShareUtils.GetHourFormattedFromDateTime.
            RecurrenceSchedule = string.Format("{0} - {1}", startHour, endHour);
        }

        private void SetRecurrentDaysHeightRequest()
        {
            // One row per entry plus a header row plus the header's bottom margin: 3 entries with
            // a row height of 25 give 75 + 25 + 5 = 105.
            this.RecurrentDaysHeightRequest = (this.RecurrenceDates.Count() * this.RecurrentDaysRowHeight) + this.RecurrentDaysRowHeight + (int)this.ListViewHeaderMargin.Bottom;
        }
        /// <summary>
        /// Its bottom value of 5 also feeds SetRecurrentDaysHeightRequest.
        /// </summary>
        public Thickness ListViewHeaderMargin { get {  return new Thickness(0, 0, 0, 5); } }


        /// <summary>
        /// Wraps each stored recurrence date in an ActivityRecurrence for the page's list.
        /// </summary>
        private ObservableCollection<ActivityRecurrence> GetRecurrenceDates(ObservableCollection<RecurrenceDate> dates)
        {
            return new ObservableCollection<ActivityRecurrence>(dates.Select(o => new ActivityRecurrence(o)));
        }

        /// <summary>
        /// Serializes the current RecurrenceDates to a JSON array for the recurrentFrequencies
        /// characteristic: each entry's start and end become UTC millisecond strings, seconds
        /// included, with its week day key.
        /// </summary>
        private string GetRecurrenceDates()
        {   
            List<RecurrenceDate> body = new List<RecurrenceDate>();
            foreach (var dateItem in recurrenceDates)
            {
                var weekdays = dateItem.WeekDayKey;
                var startDateTime = new DateTime(dateItem.StartDate.Year, dateItem.StartDate.Month, dateItem.StartDate.Day, dateItem.StartTime.Hours, dateItem.StartTime.Minutes, dateItem.StartTime.Seconds, DateTimeKind.Utc);
                var endDateTime = new DateTime(dateItem.EndDate.Year, dateItem.EndDate.Month, dateItem.EndDate.Day, dateItem.EndTime.Hours, dateItem.EndTime.Minutes, dateItem.EndTime.Seconds, DateTimeKind.Utc);

                var start = GenericUtils.GetDateTimeMiliseconds(startDateTime);
                var end = GenericUtils.GetDateTimeMiliseconds(endDateTime);
                var dates = new RecurrenceDate
                {
                    StartDateTime = start.ToString(),
                    EndDateTime = end.ToString(),
                    Weekday = weekdays
                };
                body.Add(dates);
            }        

            return JsonConvert.SerializeObject(body);
        }       

        /// <summary>
        /// Wraps a key, field type and value in a Characteristic; options default to an empty list,
        /// so Options is never null.
        /// </summary>
        private Characteristic CreateCharacteristic(string key, string type, object value, IEnumerable<Option> options = null)
        {
            return new Characteristic
            {
                Field = new Field
                {
                    Key = key,
                    Type = type
                },
                Data = value,
                Options = options ?? new List<Option>()
            };
        }

        /// <summary>
        /// Builds the characteristic list sent with the advertisement, in order: online flag,
        /// location when not online, ticked languages for a language activity, punctual or
        /// recurrent flags, then the recurrence entries from OnRecurrenceApply.
        /// </summary>
        private List<Characteristic> CreatePublishCharacteristics()
        {
            try 
            { 
                // Characteristics is rebuilt on each call, so a second publish attempt sends only
                // its own entries.
                Characteristics = new List<Characteristic>();
                Characteristics.Add(CreateCharacteristic("online", "CHECK", IsOnline)); 
                if (!IsOnline) 
                { 
                    Characteristics.Add(CreateCharacteristic("locationAddress", "TEXT", OriginSearchText)); 
                    // Latitude and longitude are joined with a comma, and any comma inside a
                    // number is turned into a dot, so a culture that prints "40,5" still sends
                    // "40.5".
                    Characteristics.Add(CreateCharacteristic("location", "MAP", OriginPlace.Latitude.ToString().Replace(",", ".") + "," + OriginPlace.Longitude.ToString().Replace(",", "."))); 
                }
                if (this.IsLanguageActivity)
                {
                    // Only ticked languages are sent, each as an option with its key and its name
                    // as the default text.
                    var csvLanguages = new List<Option>(Languages.Where(x => x.IsChecked).ToList().Select(o => new Option { Key = o.Key , Name = new TranslatedText {DefaultText = o.Name } }));
                    Characteristics.Add(CreateCharacteristic("languages", "COMBO", "", csvLanguages));
                }

                // A recurrent activity also sends its date list as JSON through
                // GetRecurrenceDates.
                if (this.IsPunctualActivity) 
                { 
                    Characteristics.Add(CreateCharacteristic("isPunctual", "CHECK", true)); 
                    Characteristics.Add(CreateCharacteristic("isRecurrent", "CHECK", false)); 
                } 
                else 
                { 
                    Characteristics.Add(CreateCharacteristic("isPunctual", "CHECK", false)); 
                    Characteristics.Add(CreateCharacteristic("isRecurrent", "CHECK", true));
                    Characteristics.Add(CreateCharacteristic("recurrentFrequencies", "TEXT", GetRecurrenceDates()));
                }

                // Recurrence entries are appended after the flags above, so the list can hold more
                // than one entry under the same key.
                if (this.RecurrenceCharacteristics.IsNotNullOrEmpty())            
                {  
                    foreach (var recurrence in this.RecurrenceCharacteristics)
                    {
                        Characteristics.Add(recurrence);
                    }
                }
            } 
            catch (Exception) 
            {
                throw;
            }

            return Characteristics;
        }

        private void GetLocationCommandHandler(string typeLocation)
        {
            GetLocationAsync(typeLocation).ConfigureAwait(false);
        }

        private void AddPhotoCommandHandler()

        {
            OpenImageDialogAsync().ConfigureAwait(false);
        }

        private void OnPublishButtonClickCommandHandler(WSPublishActivityPage page)
        {
            // The page passes its input list, which ValidateData checks one by one.
            CreateAdvertisement(page.InputList).ConfigureAwait(false);
        }

        private void GalleryImageTappedCommandHandler(string imageId)
        {
            // An id with no match gives IndexOf(null), which is -1, and that value is passed on to
            // the gallery.
            var galleryImage = Images.FirstOrDefault(x => x.ImageId == imageId );
            int selectedIndex = Images.IndexOf(galleryImage);
            NavigateToGallery(selectedIndex).ConfigureAwait(false);
        }

        /// <summary>
        /// The string argument is not used; the modal always opens with the current recurrence and
        /// dates.
        /// </summary>
        private void RecurrenceSelectedCommandHandler(string recurrence)
        {
            NavigateToRecurrenceModalAsync(ActivityRecurrence, RecurrenceDates).ConfigureAwait(false);
        }

        private void OnEditTappedCommandHandler()
        {
            NavigateToRecurrenceModalAsync(ActivityRecurrence, RecurrenceDates).ConfigureAwait(false);
        }

        /// <summary>
        /// Clears the chosen recurrence and its characteristics and restores the default title, so
        /// ValidateData rejects the form until a new recurrence is applied.
        /// </summary>
        private void OnRemoveTappedCommandHandler()
        {
            ActivityRecurrence = null;
            RecurrenceCharacteristics = null;
            IsActivityRecurrence = false;
            RecurrenceDates = null;
            RecurrenceSelectedTitle = TextResources.weshare_publish_activity_event_recurrence;
        }

        private void OnSelectCategoryCommandHandler()
        {
            // Same comparison as in SetActivityItemData; it decides whether the language list is
            // shown and sent on publish.
            if (this.SubcategorySelected.DefaultText == ConfigurationFacade.Configuration.WeShare["languageCategoryId"].ToString())
            {
                IsLanguageActivity = true;
            }
            else
            {
                IsLanguageActivity = false;
            }

        }


        /// <summary>
        /// Set by GetLocationAsync once an address has been resolved.
        /// </summary>
        public bool IsSetCurrentLocation { get; set; }

        /// <summary>
        /// Set by the place-and-address constructor and by SetActivityItemData when the form starts
        /// from existing data.
        /// </summary>
        public bool IsLoadData { get; set; }

    }
}
