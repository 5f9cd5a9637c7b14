/*
 * Drives a form that publishes a new car-sharing trip advertisement or edits an existing one. The
 * default constructor resolves the services, sets defaults and starts loading the user's contact
 * data without waiting for it. The other two constructors fill the form either from an existing
 * ShareCarItem (edit mode) or from preselected places. The publish command runs
 * CreateAdvertisement, which first combines dates and hours into goingDateTime and backDateTime,
 * because ValidateData and CreatePublishCharacteristics read those fields rather than the bound
 * properties. The location command reverse-geocodes the device position into the origin or the
 * destination.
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
using Brarovo.Solrivik.WeShare.ContentViews;
using Brarovo.Solrivik.WeShare.Model;
using Brarovo.Solrivik.WeShare.Pages;
using Brarovo.Solrivik.WeShare.Service;
using Brarovo.Solrivik.WeShare.Service.Model;
using Brarovo.Solrivik.WeShare.Utils;
using Plugin.Geolocator;
using Xamarin.Forms;
using CharacteristicService = Brarovo.Solrivik.WeShare.Service.Model.Characteristic;
using FieldService = Brarovo.Solrivik.WeShare.Service.Model.Field;
using OptionService = Brarovo.Solrivik.WeShare.Service.Model.Option;

namespace Brarovo.Solrivik.WeShare.ViewModels
{
    /// <summary>
    /// Holds two groups of bindable state: the trip, vehicle and contact inputs, and the validation
    /// flags with their error texts, which ValidateData sets from those inputs.
    /// </summary>
    public class WSPublishCarTravelViewModel : WSBaseViewModel
    {
        #region Properties
        /// <summary>
        /// Both services are resolved once in the default constructor, which every other
        /// constructor chains to.
        /// </summary>
        private IAdvertisementService advertisementService;
        private Service.IConfigurationService configurationService;

        private string headerImage;
        public string HeaderImage
        {
            get { return headerImage; }
            set { SetProperty(ref headerImage, value); }
        }

        /// <summary>
        /// Stays null until the user picks a place, a constructor prefills it or GetLocationAsync
        /// sets it; ValidateData treats null as a missing origin, and CreatePublishCharacteristics
        /// reads its Latitude and Longitude.
        /// </summary>
        private Place originPlace;
        public Place OriginPlace
        {
            get => originPlace;
            set
            {
                SetProperty(ref originPlace, value);
            }
        }

        private Place destinyPlace;
        public Place DestinyPlace
        {
            get => destinyPlace;
            set
            {
                SetProperty(ref destinyPlace, value);
            }
        }

        /// <summary>
        /// Sent as the originAddress characteristic, and also used as the advertisement's City and
        /// inside its Description.
        /// </summary>
        private string originSearchText;
        public string OriginSearchText
        {
            get => originSearchText;
            set
            {
                SetProperty(ref originSearchText, value);
            }
        }

        private string destinySearchText;
        public string DestinySearchText
        {
            get => destinySearchText;
            set
            {
                SetProperty(ref destinySearchText, value);
            }
        }

        /// <summary>
        /// Kept as text because it is bound to an entry; ValidateData parses it with int.TryParse,
        /// and CreateAdvertisement parses it again with int.Parse only after validation has passed.
        /// </summary>
        private string seats;
        public string Seats
        {
            get => seats;
            set
            {
                SetProperty(ref seats, value);
            }
        }

        /// <summary>
        /// For a recurring trip, publishing pins both dates to today, so only the hours count; it
        /// also requires at least one weekday and sets the expiry one hundred years ahead.
        /// </summary>
        private bool isUsualTrip = false;
        public bool IsUsualTrip
        {
            get => isUsualTrip;
            set
            {
                SetProperty(ref isUsualTrip, value);
            }
        }

        /// <summary>
        /// For an outward-only trip, ValidateData skips the return date checks, the return
        /// characteristics are left out, and the expiry becomes one hour after departure.
        /// </summary>
        private bool isOnlyGoin = false;
        public bool IsOnlyGoin
        {
            get => isOnlyGoin;
            set
            {
                SetProperty(ref isOnlyGoin, value);
            }
        }

        /// <summary>
        /// Starts as today in the constructor; only its year, month and day are used, combined with
        /// GoinHour in CreateAdvertisement.
        /// </summary>
        private DateTime? goinDate;
        public DateTime? GoinDate
        {
            get => goinDate;
            set
            {
                SetProperty(ref goinDate, value);
            }
        }

        /// <summary>
        /// Only Hours and Minutes are read, so seconds are dropped; a default TimeSpan means
        /// midnight.
        /// </summary>
        private TimeSpan goinHour;
        public TimeSpan GoinHour
        {
            get => goinHour;
            set
            {
                SetProperty(ref goinHour, value);
            }
        }

        private DateTime? backDate;
        public DateTime? BackDate
        {
            get => backDate;
            set
            {
                SetProperty(ref backDate, value);
            }
        }

        private TimeSpan backHour;
        public TimeSpan BackHour
        {
            get => backHour;
            set
            {
                SetProperty(ref backHour, value);
            }
        }

        /// <summary>
        /// Each weekday flag maps to one key in both directions, Monday to Sunday as L, M, X, J, V,
        /// S, D, in SetShareCarItemData and in CreatePublishCharacteristics.
        /// </summary>
        private bool isMonday;
        public bool IsMonday
        {
            get => isMonday;
            set
            {
                SetProperty(ref isMonday, value);
            }
        }

        private bool isTuesday;
        public bool IsTuesday
        {
            get => isTuesday;
            set
            {
                SetProperty(ref isTuesday, value);
            }
        }

        private bool isWednesday;
        public bool IsWednesday
        {
            get => isWednesday;
            set
            {
                SetProperty(ref isWednesday, value);
            }
        }

        private bool isThursday;
        public bool IsThursday
        {
            get => isThursday;
            set
            {
                SetProperty(ref isThursday, value);
            }
        }

        private bool isFriday;
        public bool IsFriday
        {
            get => isFriday;
            set
            {
                SetProperty(ref isFriday, value);
            }
        }

        private bool isSaturday;
        public bool IsSaturday
        {
            get => isSaturday;
            set
            {
                SetProperty(ref isSaturday, value);
            }
        }

        private bool isSunday;
        public bool IsSunday
        {
            get => isSunday;
            set
            {
                SetProperty(ref isSunday, value);
            }
        }

        /// <summary>
        /// Sent as the expressRoute CHECK characteristic; in edit mode it is loaded from
        /// item.IsExpressRoute.
        /// </summary>
        private bool allowExpressTrip;
        public bool AllowExpressTrip
        {
            get => allowExpressTrip;
            set
            {
                SetProperty(ref allowExpressTrip, value);
            }
        }

        private string vehicleModel;
        public string VehicleModel
        {
            get => vehicleModel;
            set
            {
                SetProperty(ref vehicleModel, value);
            }
        }

        private string vehicleColor;
        public string VehicleColor
        {
            get => vehicleColor;
            set
            {
                SetProperty(ref vehicleColor, value);
            }
        }

        /// <summary>
        /// Filled by LoadUserDataAsync and used in ContactPerson and in the advertisement Title.
        /// </summary>
        private string contactName;
        public string ContactName
        {
            get => contactName;
            set
            {
                SetProperty(ref contactName, value);
            }
        }

        private string contactSurname;
        public string ContactSurname
        {
            get => contactSurname;
            set
            {
                SetProperty(ref contactSurname, value);
            }
        }

        private string contactEmail;
        public string ContactEmail
        {
            get => contactEmail;
            set
            {
                SetProperty(ref contactEmail, value);
            }
        }

        /// <summary>
        /// In edit mode this is set by SetShareCarItemData and set again when LoadUserDataAsync
        /// resumes, which uses the item's phone if ShareCarItemOrigin is set by then and falls back
        /// to the user's telephone.
        /// </summary>
        private string contactPhone;
        public string ContactPhone
        {
            get => contactPhone;
            set
            {
                SetProperty(ref contactPhone, value);
            }
        }

        //Validation properties
        private bool isOriginValid;
        /// <summary>
        /// All validation flags start true in the constructor, so no error shows before the first
        /// publish attempt; ValidateData resets them to true and then clears only the ones that
        /// fail.
        /// </summary>
        public bool IsOriginValid
        {
            get => isOriginValid;
            set
            {
                SetProperty(ref isOriginValid, value);
            }
        }

        private bool isDestinyValid;
        public bool IsDestinyValid
        {
            get => isDestinyValid;
            set
            {
                SetProperty(ref isDestinyValid, value);
            }
        }

        private bool isSeatValid;
        public bool IsSeatValid
        {
            get => isSeatValid;
            set
            {
                SetProperty(ref isSeatValid, value);
            }
        }

        /// <summary>
        /// Switched between the "required" text for an empty value and the numeric text for an
        /// unparsable value or one below 1.
        /// </summary>
        private string seatErrorText;
        public string SeatErrorText
        {
            get => seatErrorText;
            set
            {
                SetProperty(ref seatErrorText, value);
            }
        }

        private bool isGoingDateValid;
        public bool IsGoingDateValid
        {
            get => isGoingDateValid;
            set
            {
                SetProperty(ref isGoingDateValid, value);
            }
        }

        private bool isBackDateValid;
        public bool IsBackDateValid
        {
            get => isBackDateValid;
            set
            {
                SetProperty(ref isBackDateValid, value);
            }
        }

        /// <summary>
        /// Switched between the "required" text when no return date is set and the future-date text
        /// when the return is not after the departure.
        /// </summary>
        private string backDateErrorText;
        public string BackDateErrorText
        {
            get => backDateErrorText;
            set
            {
                SetProperty(ref backDateErrorText, value);
            }
        }

        private bool isUsualDaysValid;
        public bool IsUsualDaysValid
        {
            get => isUsualDaysValid;
            set
            {
                SetProperty(ref isUsualDaysValid, value);
            }
        }

        /// <summary>
        /// Set to today in the constructor and not changed anywhere in this class.
        /// </summary>
        private DateTime minDate;
        public DateTime MinDate
        {
            get => minDate;
            set
            {
                SetProperty(ref minDate, value);
            }
        }

        /// <summary>
        /// Null until LoadUserDataAsync completes; CreateAdvertisement reads
        /// user.Country.IdCountry, so it needs this loaded first.
        /// </summary>
        private WeshareUserItem user;

        /// <summary>
        /// Built in CreateAdvertisement from GoinDate plus GoinHour with Kind Utc; for example,
        /// hour 08:30 gives 08:30 on the chosen day.
        /// </summary>
        private DateTime goingDateTime;

        private DateTime backDateTime;

        /// <summary>
        /// Non-null means edit mode: it supplies the advertisement Id and occupied seats, drives
        /// the seat-count check in ValidateData and is reloaded from the response after a
        /// successful publish.
        /// </summary>
        public ShareCarItem ShareCarItemOrigin { get; private set; }

        private ShareCarItem shareCarItemToEdit;

        /// <summary>
        /// Set true whenever a constructor or SetShareCarItemData prefills the origin.
        /// </summary>
        public bool IsLoadOriginData { get; set; }

        public bool IsLoadDestinyData { get; set; }

        /// <summary>
        /// Set true on the main thread whenever GetLocationAsync fills a place.
        /// </summary>
        public bool IsSetCurrentLocation { get; set; }

        public ICommand OnWhatIsThisLabelClickCommand { get; }

        /// <summary>
        /// Takes the page as its parameter so that the page's InputList can be passed to
        /// validation.
        /// </summary>
        public ICommand OnPublishButtonClickCommand { get; }

        /// <summary>
        /// The string parameter chooses the target: "Origin" fills the origin, and any other value
        /// fills the destination.
        /// </summary>
        public ICommand GetLocationCommand { get; }
        #endregion

        #region Constructors

        public WSPublishCarTravelViewModel()
        {
            advertisementService = DependencyService.Get<IAdvertisementService>();
            configurationService = DependencyService.Get<Service.IConfigurationService>();

            // Both dates default to today, so a one-off trip starts with the departure and return
            // on the same day, differing only by hour.
            goinDate = DateTime.Today;
            backDate = DateTime.Today;
            isOriginValid = true;
            isDestinyValid = true;
            isSeatValid = true;
            // Default error texts are set here so bindings have text before the first validation
            // changes them.
            seatErrorText = TextResources.generic_validation_error_required;
            isGoingDateValid = true;
            isBackDateValid = true;
            backDateErrorText = TextResources.tda_validation_error_tablonFutureDate;
            isUsualDaysValid = true;
            minDate = DateTime.Today;

            OnWhatIsThisLabelClickCommand = new Command(OnWhatIsThisLabelClickCommandHandler);
            OnPublishButtonClickCommand = new Command<WSPublishCarTravelPage>(OnPublishButtonClickCommandHandler);
            GetLocationCommand = new Command<string>(GetLocationCommandHandler);

            // The null-conditional chain passes null to GetWelcomeImageURL when the welcome
            // configuration or its image list is missing or empty.
            HeaderImage = configurationService.GetWelcomeImageURL(WelcomeConfiguration.Welcome?.ImagesWsCarpoolingPublish?.FirstOrDefault());
            // Started without awaiting, so the constructor returns before the contact fields are
            // filled.
            LoadUserDataAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// A null item leaves the same blank form as the default constructor.
        /// </summary>
        public WSPublishCarTravelViewModel(ShareCarItem item) : this()
        {
            if (item != null)
            {
                ShareCarItemOrigin = item;
                SetShareCarItemData(item);
            }
        }

        /// <summary>
        /// Origin and destination are handled independently; each side's address text and Place are
        /// set together only when that place is non-null.
        /// </summary>
        public WSPublishCarTravelViewModel(Place originPlace, string originAddress, Place destinyPlace, string destinyAddress) : this()
        {
            if (originPlace != null)
            {
                IsLoadOriginData = true;
                OriginSearchText = originAddress;
                OriginPlace = originPlace;
            }

            if (destinyPlace != null)
            {
                IsLoadDestinyData = true;
                DestinySearchText = destinyAddress;
                DestinyPlace = destinyPlace;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Rebuilds the form from a stored item. Coordinates are stored as "lat,lng" strings and
        /// split on the comma; for example "40.41,-3.70" gives lat "40.41" and lng "-3.70". Each
        /// pair is wrapped in an anonymous geometry.location object and converted to a JObject,
        /// which is the shape the Place constructor is given here; in this method lat and lng stay
        /// strings. A coordinate string without a comma would throw on index 1.
        /// </summary>
        private void SetShareCarItemData(ShareCarItem item)
        {
            IsLoadOriginData = IsLoadDestinyData = true;
            OriginSearchText = item.OriginAddress;
            DestinySearchText = item.DestinyAddress;

            var originPlace = item.OriginCoordinates.Split(',');
            var destinyPlace = item.DestinyCoordinates.Split(',');

            var geojson = new
            {
                geometry = new
                {
                    location = new
                    {
                        lat = originPlace[0],
                        lng = originPlace[1]
                    }
                }
            };
            OriginPlace = new Place(Newtonsoft.Json.Linq.JObject.FromObject(geojson));

            // The reassignment compiles because both anonymous objects have the same property
            // names, types and order, so they share one type.
            geojson = new
            {
                geometry = new
                {
                    location = new
                    {
                        lat = destinyPlace[0],
                        lng = destinyPlace[1]
                    }
                }
            };
            DestinyPlace = new Place(Newtonsoft.Json.Linq.JObject.FromObject(geojson));

            // Converted back to text because Seats is bound to an entry as a string.
            Seats = item.Vacancies.ToString();
            IsUsualTrip = item.IsUsualTrip;
            IsOnlyGoin = item.IsOnlyGoing;
            GoinDate = item.OriginStartDate;
            GoinHour = item.OriginStartTime;
            BackDate = item.DestinyReturnDate;
            BackHour = item.DestinyReturnTime;

            // Keys outside the seven known letters match no case and are ignored; repeated keys
            // just set the same flag again.
            if (item.UsualRouteDaysKeys != null && item.UsualRouteDaysKeys.Count > 0)
            {
                foreach (var day in item.UsualRouteDaysKeys)
                {
                    switch (day)
                    {
                        case "L":
                            IsMonday = true;
                            break;
                        case "M":
                            IsTuesday = true;
                            break;
                        case "X":
                            IsWednesday = true;
                            break;
                        case "J":
                            IsThursday = true;
                            break;
                        case "V":
                            IsFriday = true;
                            break;
                        case "S":
                            IsSaturday = true;
                            break;
                        case "D":
                            IsSunday = true;
                            break;
                    }
                }
            }

            AllowExpressTrip = item.IsExpressRoute;
            VehicleModel = item.CarModel;
            VehicleColor = item.CarColour;
            ContactPhone = item.PhoneNumber;
            ContactEmail = item.Email;
        }

        /// <summary>
        /// Fills the contact fields from the stored user data. The first name falls back to Name
        /// when it is blank. The surname joins MiddleName and LastName with a space, and a null
        /// MiddleName concatenates as empty, so it gives " B" for LastName "B". Phone and email
        /// prefer the edited item's values, and ?? falls back to the user's when there is no item
        /// or its value is null.
        /// </summary>
        private async Task LoadUserDataAsync()
        {
            var data = await configurationService.GetUserDataAsync();
            user = new WeshareUserItem(data);

            ContactName = !string.IsNullOrWhiteSpace(user.FirstName) ? user.FirstName : user.Name;
            ContactSurname = user.MiddleName + " " + user.LastName;
            ContactPhone = ShareCarItemOrigin?.PhoneNumber ?? user.Telephone;
            ContactEmail = ShareCarItemOrigin?.Email ?? user.Email;
        }

        /// <summary>
        /// Shows the express-trip explanation modally; any exception from building or showing the
        /// page is logged and not rethrown.
        /// </summary>
        private async Task NavigateToExpressTripInfoPageAsync()
        {
            try
            {
                var popup = new WSExpressTripInfoPage
                {
                    BindingContext = new WSExpressTripInfoViewModel()
                };
                await WSRootPage.CurrentRootPage.ShowModalAsync(popup);
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// Options defaults to an empty list, so every characteristic built here has a non-null
        /// Options collection.
        /// </summary>
        private CharacteristicService CreateCharacteristic(string key, string type, object value, IEnumerable<OptionService> options = null)
        {
            var characteristic = new CharacteristicService()
            {
                Field = new FieldService() { Key = key, Type = type },
                Data = value,
                Options = options ?? new List<OptionService>()
            };

            return characteristic;
        }

        /// <summary>
        /// Checks every rule without stopping at the first failure, so all failing fields are
        /// flagged at once. It compares goingDateTime and backDateTime, so CreateAdvertisement must
        /// compute them before calling this.
        /// </summary>
        private bool ValidateData(IEnumerable<WSAbstractInput> ValidationInputList)
        {
            bool valid = true;

            // Receives the parsed seat count from int.TryParse below; the edit-mode check parses
            // Seats again on its own.
            var seats = 0;

            //Reset Validations
            IsOriginValid = IsDestinyValid = IsSeatValid = IsGoingDateValid = IsBackDateValid = IsUsualDaysValid = true;

            if (OriginPlace == null)
            {
                IsOriginValid = false;
                valid = false;
            }
            if (DestinyPlace == null)
            {
                IsDestinyValid = false;
                valid = false;
            }
            // Example: "" gives the required text; "abc", " " or "0" gives the numeric text,
            // because either the parse fails or the value is below 1.
            if (string.IsNullOrEmpty(Seats))
            {
                SeatErrorText = TextResources.generic_validation_error_required;
                IsSeatValid = false;
                valid = false;
            }
            else if (!int.TryParse(Seats, out seats) || seats < 1)
            {
                SeatErrorText = TextResources.generic_validation_error_numeric_field;
                IsSeatValid = false;
                valid = false;
            }
            if (!GoinDate.HasValue)
            {
                IsGoingDateValid = false;
                valid = false;
            }
            // A one-off round trip needs a return date, and its combined date and time must be
            // strictly later; a departure and return both at 10:00 on the same day fail.
            if (!IsUsualTrip && !IsOnlyGoin)
            {
                if (!BackDate.HasValue)
                {
                    BackDateErrorText = TextResources.generic_validation_error_required;
                    IsBackDateValid = false;
                    valid = false;
                }
                else if (goingDateTime >= backDateTime)
                {
                    BackDateErrorText = TextResources.tda_validation_error_tablonFutureDate;
                    IsBackDateValid = false;
                    valid = false;
                }
            }
            // For a recurring trip both dates were set to today, so the comparison below only
            // compares hours; for example, departing at 18:00 and returning at 08:00 fails.
            if (IsUsualTrip)
            {
                if (!IsMonday && !IsTuesday && !IsWednesday && !IsThursday && !IsFriday && !IsSaturday && !IsSunday)
                {
                    IsUsualDaysValid = false;
                    valid = false;
                }
                if (!IsOnlyGoin && goingDateTime >= backDateTime)
                {
                    BackDateErrorText = TextResources.tda_validation_error_tablonFutureDate;
                    IsBackDateValid = false;
                    valid = false;
                }
            }
            //Validate user personal data:
            foreach (var input in ValidationInputList)
            {
                // Every input's Validate is called even after an earlier failure; for failing
                // WSEntry inputs the placeholder is written to the log.
                if (!input.Validate())
                {
                    valid = false;
                    if (input is WSEntry entry)
                    {
                        log.WriteLine("Invalid field: " + entry.Placeholder);
                    }
                }
            }

            //Validate that new seats is upper than occupied vacancies when it's edition mode
            if (ShareCarItemOrigin != null)
            {
                // If Seats does not parse, newSeats stays 0, so any occupied seat makes the form
                // invalid; for example, 2 occupied and Seats "1" fails and shows the error popup,
                // which is not awaited.
                var newSeats = 0;
                int.TryParse(Seats, out newSeats);
                if (ShareCarItemOrigin.OccupiedVacancies > newSeats)
                {
                    valid = false;
                    PopupUtils.ShowMessage(Navigation, TextResources.popup_title_error, TextResources.weshare_publish_seats_invalid, TypePopupEnum.ERROR, false).ConfigureAwait(false);
                }
            }

            return valid;
        }

        /// <summary>
        /// Turns the form into the keyed characteristics list sent with the advertisement. Any
        /// exception is swallowed, and the list built up to that point is returned.
        /// </summary>
        private List<CharacteristicService> CreatePublishCharacteristics()
        {
            var characteristics = new List<CharacteristicService>();

            try
            {
                characteristics.Add(CreateCharacteristic("originAddress", "TEXT", OriginSearchText));
                // Coordinates use culture-dependent ToString, so commas become periods to keep the
                // single comma as the lat/lng separator; for example, 40,5 and -3,7 become
                // "40.5,-3.7".
                characteristics.Add(CreateCharacteristic("originCoordinates", "MAP", OriginPlace.Latitude.ToString().Replace(",", ".") + "," + OriginPlace.Longitude.ToString().Replace(",", ".")));
                characteristics.Add(CreateCharacteristic("destinationAddress", "TEXT", DestinySearchText));
                characteristics.Add(CreateCharacteristic("destinationCoordinates", "MAP", DestinyPlace.Latitude.ToString().Replace(",", ".") + "," + DestinyPlace.Longitude.ToString().Replace(",", ".")));
                characteristics.Add(CreateCharacteristic("usualRoute", "CHECK", IsUsualTrip));
                if (IsUsualTrip)
                {
                    // Days are added in a fixed Monday-to-Sunday order, whatever order they were
                    // ticked in.
                    var options = new List<OptionService>();
                    if (IsMonday)
                    {
                        options.Add(new OptionService() { Key = "L" });
                    }
                    if (IsTuesday)
                    {
                        options.Add(new OptionService() { Key = "M" });
                    }
                    if (IsWednesday)
                    {
                        options.Add(new OptionService() { Key = "X" });
                    }
                    if (IsThursday)
                    {
                        options.Add(new OptionService() { Key = "J" });
                    }
                    if (IsFriday)
                    {
                        options.Add(new OptionService() { Key = "V" });
                    }
                    if (IsSaturday)
                    {
                        options.Add(new OptionService() { Key = "S" });
                    }
                    if (IsSunday)
                    {
                        options.Add(new OptionService() { Key = "D" });
                    }
                    // The MULTIPLE characteristic carries an empty Data string and holds the
                    // selected days in Options.
                    characteristics.Add(CreateCharacteristic("usualRouteDays", "MULTIPLE", "", options));
                }
                characteristics.Add(CreateCharacteristic("outwardJourneyOnly", "CHECK", IsOnlyGoin));
                characteristics.Add(CreateCharacteristic("expressRoute", "CHECK", AllowExpressTrip));
                // Date and time are both sent as the same millisecond value of the combined
                // goingDateTime.
                characteristics.Add(CreateCharacteristic("outwardJourneyDate", "DATE", GenericUtils.GetDateTimeMiliseconds(goingDateTime).ToString()));
                characteristics.Add(CreateCharacteristic("outwardJourneyTime", "TIME", GenericUtils.GetDateTimeMiliseconds(goingDateTime).ToString()));
                // A recurring trip that is not outward-only also sends return values, which are
                // built from today plus BackHour.
                if (!IsOnlyGoin)
                {
                    characteristics.Add(CreateCharacteristic("returnJourneyDate", "DATE", GenericUtils.GetDateTimeMiliseconds(backDateTime).ToString()));
                    characteristics.Add(CreateCharacteristic("returnJourneyTime", "TIME", GenericUtils.GetDateTimeMiliseconds(backDateTime).ToString()));
                }
                characteristics.Add(CreateCharacteristic("carModel", "TEXT", VehicleModel));
                characteristics.Add(CreateCharacteristic("carColour", "TEXT", VehicleColor));
            }
            catch (Exception)
            {

            }

            return characteristics;
        }

        /// <summary>
        /// Publishes or updates the advertisement. IsBusy stops a second run while one is in
        /// progress, and IsBusy is cleared on success, on failure, on an exception inside the try
        /// and when validation fails.
        /// </summary>
        private async Task CreateAdvertisement(IList<WSAbstractInput> inputs)
        {
            if (!IsBusy)
            {
                IsBusy = true;

                if (IsUsualTrip)
                {
                    // Pinning both dates to today means a recurring trip's dates are never shown
                    // as invalid, and only the hours are compared.
                    GoinDate = DateTime.Today;
                    BackDate = DateTime.Today;
                }

                if (GoinDate.HasValue)
                {
                    // The wall-clock date and time are only labelled UTC, with no conversion;
                    // 08:30 local input stays 08:30.
                    goingDateTime = new DateTime(GoinDate.Value.Year, GoinDate.Value.Month, GoinDate.Value.Day, GoinHour.Hours, GoinHour.Minutes, 0, DateTimeKind.Utc);
                }

                if (BackDate.HasValue)
                {
                    backDateTime = new DateTime(BackDate.Value.Year, BackDate.Value.Month, BackDate.Value.Day, BackHour.Hours, BackHour.Minutes, 0, DateTimeKind.Utc);
                }


                if (ValidateData(inputs))
                {
                    try
                    {
                        DateTime endDateTime;
                        if (IsUsualTrip)
                        {
                            // Expiry examples: recurring is now plus one hundred years;
                            // outward-only at 08:00 expires at 09:00; a return at 19:00 expires at
                            // 20:00.
                            endDateTime = DateTime.Now.AddYears(100);
                        }
                        else
                        {
                            if (IsOnlyGoin)
                            {
                                endDateTime = goingDateTime.AddHours(1);
                            }
                            else
                            {
                                endDateTime = backDateTime.AddHours(1);
                            }
                        }

                        // Category id comes from the WeShare configuration entry; Id and
                        // OccupiedVacancies are null for a new advertisement. AvailablesVacancies
                        // is an int minus a nullable int, so it is null when not editing, and for
                        // example 4 seats with 1 occupied gives 3.
                        var advertisement = new Service.Model.Advertisement
                        {
                            Category = new CategoryDetail() { Id = ConfigurationFacade.Configuration.WeShare["carpoolingCategoryId"].ToString() },
                            Language = LocalizeService.GetLanguage(),
                            Country = new Service.Model.Country() { Id = user.Country.IdCountry },
                            City = OriginSearchText,
                            ContactPerson = ContactName + " " + ContactSurname,
                            Email = ContactEmail,
                            PhoneNumber = ContactPhone,
                            Type = "COMPARTO",
                            Vacancies = int.Parse(Seats),
                            Characteristics = CreatePublishCharacteristics(),
                            Title = "Viaje " + ContactName,
                            Description = "Viaje " + OriginSearchText + " - " + DestinySearchText,
                            ExpiryDate = GenericUtils.GetDateTimeMiliseconds(endDateTime),
                            Id = ShareCarItemOrigin?.AdvertisementId,
                            AvailablesVacancies = int.Parse(Seats) - ShareCarItemOrigin?.OccupiedVacancies,
                            OccupiedVacancies = ShareCarItemOrigin?.OccupiedVacancies
                        };

                        var forms = new AdvertisementForm(advertisement);

                        // The token call runs and completes before the create call; both use the
                        // same service configuration flag.
                        await advertisementService.CreateOrUpdateToken(new ServiceConfiguration
                        {
                            AvoidPopupException = true
                        });

                        var response = await advertisementService.CreateAdvertisement(forms, new ServiceConfiguration
                        {
                            AvoidPopupException = true
                        });

                        // A null response shows the publish error popup and keeps the page open; a
                        // non-null response updates the edited item, shows the success message and
                        // then pops the page.
                        if (response != null)
                        {
                            ShareCarItemOrigin?.Reload(response);

                            await PopupUtils.ShowMessage(Navigation, Brarovo.Solrivik.Comun.Localization.TextResources.generic_information_title, Brarovo.Solrivik.Comun.Localization.TextResources.tda_pantalla_myAdvertisementsDetail_publish_success_message, TypePopupEnum.INFO, false);
                            await PopAsync();
                        }
                        else
                        {
                            await PopupUtils.ShowMessage(Navigation, Brarovo.Solrivik.Comun.Localization.TextResources.popup_title_error, TextResources.weshare_publish_error, TypePopupEnum.ERROR, false);
                        }

                        IsBusy = false;
                    }
                    catch (Exception e)
                    {
                        log.WriteLine(e);
                        IsBusy = false;
                    }

                }
                IsBusy = false;
            }
        }

        /// <summary>
        /// Asks for a fresh position with a two-second timeout only when geolocation is enabled,
        /// and otherwise or on a null result uses the last known position. Any exception, including
        /// one from the awaited geocoding task, is logged, and the fields are left unchanged.
        /// </summary>
        private async Task GetLocationAsync(string typeLocation)
        {
            try
            {
                var locator = CrossGeolocator.Current;
                locator.DesiredAccuracy = 5000;
                var pos = locator.IsGeolocationEnabled ? await locator.GetPositionAsync(TimeSpan.FromMilliseconds(2000)) : null;
                if (pos == null)
                {
                    pos = await locator.GetLastKnownLocationAsync();
                }
                // Geocoding runs in the background and is awaited, so its exceptions reach the
                // catch below; the fields are set on the UI thread.
                await Task.Run(async () =>
                {
                    var addressList = await locator.GetAddressesForPositionAsync(pos);

                    // The first address that has a street is preferred, falling back to the first
                    // one; an empty list makes First throw, which ends in the catch below.
                    var address = addressList.First();
                    foreach (var add in addressList)
                    {
                        if (!string.IsNullOrEmpty(add.Thoroughfare))
                        {
                            address = add;
                            break;
                        }
                    }

                    var geojson = new
                    {
                        geometry = new
                        {
                            location = new
                            {
                                lat = pos.Latitude,
                                lng = pos.Longitude
                            }
                        }
                    };

                    // The label joins street, locality and country with ", ", leaving out an empty
                    // street or locality; for example, with no street it gives "Locality,
                    // Country".
                    var label = new List<string>();
                    if (!string.IsNullOrEmpty(address.Thoroughfare))
                    {
                        label.Add(address.Thoroughfare);
                    }
                    if (!string.IsNullOrEmpty(address.Locality))
                    {
                        label.Add(address.Locality);
                    }
                    label.Add(address.CountryName);

                    // The bound properties are set through the main thread because this code runs
                    // inside Task.Run.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        IsSetCurrentLocation = true;
                        if (typeLocation == "Origin")
                        {
                            OriginPlace = new Place(Newtonsoft.Json.Linq.JObject.FromObject(geojson));
                            OriginSearchText = MapUtils.ReplaceSpecialAddress(string.Join(", ", label));
                        }
                        else
                        {
                            DestinyPlace = new Place(Newtonsoft.Json.Linq.JObject.FromObject(geojson));
                            DestinySearchText = MapUtils.ReplaceSpecialAddress(string.Join(", ", label));
                        }
                    });
                });
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Starts the modal without awaiting; errors are logged inside
        /// NavigateToExpressTripInfoPageAsync.
        /// </summary>
        private void OnWhatIsThisLabelClickCommandHandler()
        {
            NavigateToExpressTripInfoPageAsync().ConfigureAwait(false);
        }

        private void OnPublishButtonClickCommandHandler(WSPublishCarTravelPage page)
        {
            // Starts publishing without awaiting, passing the page's inputs for the personal-data
            // checks in ValidateData.
            CreateAdvertisement(page.InputList).ConfigureAwait(false);
        }

        private void GetLocationCommandHandler(string typeLocation)
        {
            // Starts the lookup without awaiting; GetLocationAsync catches and logs its own
            // exceptions.
            GetLocationAsync(typeLocation).ConfigureAwait(false);
        }

        #endregion
    }
}
