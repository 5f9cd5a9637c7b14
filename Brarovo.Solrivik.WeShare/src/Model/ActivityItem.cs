/*
 * Turns a service Advertisement into a bindable activity model, and every public property is set
 * through SetProperty. Reload fills the model. It copies the plain fields, builds image URLs
 * through the advertisement service and reads the characteristics by key into dates, times, flags,
 * week days, recurrences and languages. After that it builds the display strings TimeFormatted and
 * TimeFormattedResultsPage. Those strings depend on values from any characteristic, so they are
 * built only after the loop has read all of them. GenerateStringLanguages is called from that loop
 * and also stores LangOptions.
 */
using Xamarin.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.WeShare.Service;
using Brarovo.Solrivik.WeShare.Service.Model;
using System.ComponentModel;
using Brarovo.Solrivik.WeShare.Utils;

namespace Brarovo.Solrivik.WeShare.Model
{
    public class ActivityItem : ObservableObject
    {
        /// <summary>
        /// These constants are the Field.Key values that Reload matches. A characteristic whose key
        /// is not among them is skipped.
        /// </summary>
        private const string LOCATION_COORDINATES_KEY = "location";
        private const string LOCATION_ADDRESS_KEY = "locationAddress";
        private const string ACTIVITY_START_DATE_KEY = "startDate";
        private const string ACTIVITY_START_TIME_KEY = "startDateTime";
        private const string ACTIVITY_END_DATE_KEY = "endDate";
        private const string ACTIVITY_END_TIME_KEY = "endDateTime";
        private const string ACTIVITY_ISRECURRENT_KEY = "isRecurrent";
        private const string ACTIVITY_ISONLINE_KEY = "online";
        private const string ACTIVITY_WEEK_DAYS_KEY = "weekdays";
        private const string ACTIVITY_ISPUNCTUAL_KEY = "isPunctual";
        private const string ACTIVITY_ISLANGUAGE_KEY = "languages";
        private const string ACTIVITY_RECURRENT_FRECUENCIES_KEY = "recurrentFrequencies";

        /// <summary>
        /// The services are resolved from the Xamarin.Forms DependencyService whenever an instance
        /// is created, including through the parameterless constructor. Reload uses
        /// advertisementService to build the image URLs.
        /// </summary>
        private IAdvertisementService advertisementService = DependencyService.Get<IAdvertisementService>();
        private IActivityService activityService = DependencyService.Get<IActivityService>();

        private SubcategoryItem category;
        public SubcategoryItem Category
        {
            get { return category; }
            set { SetProperty(ref category, value); }
        }

        private bool isLanguageActivity;
        public bool IsLanguageActivity
        {
            get { return isLanguageActivity; }
            set { SetProperty(ref isLanguageActivity, value); }
        }

        /// <summary>
        /// Starts as an empty string rather than null. Reload replaces it only when the
        /// advertisement has a languages characteristic.
        /// </summary>
        private string stringLanguages = "";
        public string StringLanguages
        {
            get { return stringLanguages; }
            set { SetProperty(ref stringLanguages, value); }
        }

        private string eventName;
        public string EventName
        {
            get { return eventName; }
            set { SetProperty(ref eventName, value); }
        }

        private string eventDescription;
        public string EventDescription
        {
            get { return eventDescription; }
            set { SetProperty(ref eventDescription, value); }
        }

        /// <summary>
        /// Starts as an empty list. Reload swaps in a new list only when the advertisement has at
        /// least one image, so an item with no images keeps the list it already had.
        /// </summary>
        private List<string> imageList = new List<string>();
        public List<string> ImageList
        {
            get { return imageList; }
            set { SetProperty(ref imageList, value); }
        }

        private AdvertisementImages originImageList;
        public AdvertisementImages OriginImageList
        {
            get { return originImageList; }
            set { SetProperty(ref originImageList, value); }

        }

        /// <summary>
        /// Reload sets this to the URL of the image at Images.MainIndex, or to no_photo.png when no
        /// image has that position.
        /// </summary>
        private string headerImage;
        public string HeaderImage
        {
            get { return headerImage; }
            set { SetProperty(ref headerImage, value); }
        }

        private string requestId;
        public string RequestId
        {
            get { return requestId; }
            set { SetProperty(ref requestId, value); }
        }

        private string userImg;
        public string UserImg
        {
            get { return userImg; }
            set { SetProperty(ref userImg, value); }
        }

        private string advertisementId;
        public string AdvertisementId
        {
            get { return advertisementId; }
            set { SetProperty(ref advertisementId, value); }
        }

        private string locationAddress;
        public string LocationAddress
        {
            get { return locationAddress; }
            set { SetProperty(ref locationAddress, value); }
        }

        private string locationCoordinates;
        public string LocationCoordinates
        {
            get { return locationCoordinates; }
            set { SetProperty(ref locationCoordinates, value); }
        }

        /// <summary>
        /// Holds the instant parsed from the startDate characteristic. The hour strings in the
        /// display text are read from this value and from EndDate.
        /// </summary>
        private DateTime startDate;
        public DateTime StartDate
        {
            get { return startDate; }
            set { SetProperty(ref startDate, value); }
        }

        private TimeSpan startTime;
        public TimeSpan StartTime
        {
            get { return startTime; }
            set { SetProperty(ref startTime, value); }
        }

        /// <summary>
        /// Reload builds this text with the day and the hours as its last step.
        /// TimeFormattedResultsPage is its variant without hours for the punctual and recurrent
        /// cases.
        /// </summary>
        private string timeFormatted;
        public string TimeFormatted
        {
            get { return timeFormatted; }
            set { SetProperty(ref timeFormatted, value); }
        }

        private string timeFormattedResultsPage;
        public string TimeFormattedResultsPage
        {
            get { return timeFormattedResultsPage; }
            set { SetProperty(ref timeFormattedResultsPage, value); }
        }

        /// <summary>
        /// Reload sets this and IsRecurrentActivity together from the same characteristic. The
        /// formatting code reads both, so a caller that changes one should keep the other equal.
        /// </summary>
        private bool isRecurrent;
        public bool IsRecurrent
        {
            get { return isRecurrent; }
            set { SetProperty(ref isRecurrent, value); }
        }

        private bool isMonthlyKey;
        public bool IsMonthlyKey
        {
            get { return isMonthlyKey; }
            set { SetProperty(ref isMonthlyKey, value); }
        }

        private DateTime endDate;
        public DateTime EndDate
        {
            get { return endDate; }
            set { SetProperty(ref endDate, value); }
        }
        private TimeSpan endTime;
        public TimeSpan EndTime
        {
            get { return endTime; }
            set { SetProperty(ref endTime, value); }
        }
        private bool isRecurrentActivity;
        public bool IsRecurrentActivity
        {
            get { return isRecurrentActivity; }
            set { SetProperty(ref isRecurrentActivity, value); }
        }
        private bool isPunctualActivity;
        public bool IsPunctualActivity
        {
            get { return isPunctualActivity; }
            set { SetProperty(ref isPunctualActivity, value); }
        }

        private bool isOnlineActivity;
        public bool IsOnlineActivity
        {
            get { return isOnlineActivity;}
            set { SetProperty(ref isOnlineActivity, value); }
        }

        private State state;
        public State State
        {
            get { return state; }
            set { SetProperty(ref state, value); }
        }

        /// <summary>
        /// Display text built from WeekDaysKeys. It is prefixed to timePeriod when TimeFormatted is
        /// built.
        /// </summary>
        private string usualActivityDays;
        public string UsualActivityDays
        {
            get { return usualActivityDays; }
            set { SetProperty(ref usualActivityDays, value); }
        }

        /// <summary>
        /// Holds the option keys of the weekdays characteristic, in the order they arrive.
        /// </summary>
        private List<string> weekDaysKeys;
        public List<string> WeekDaysKeys
        {
            get { return weekDaysKeys; }
            set { SetProperty(ref weekDaysKeys, value); }
        }

        private string contactName;
        public string ContactName
        {
            get { return contactName; }
            set { SetProperty(ref contactName, value); }
        }

        private int vacancies;
        public int Vacancies
        {
            get { return vacancies; }
            set { SetProperty(ref vacancies, value); }
        }

        private int availableVacancies;
        public int AvailableVacancies
        {
            get { return availableVacancies; }
            set { SetProperty(ref availableVacancies, value); }
        }

        private int assistants;
        public int Assistants
        {
            get { return assistants; }
            set { SetProperty(ref assistants, value); }
        }

        private string phoneNumber;
        public string PhoneNumber
        {
            get { return phoneNumber; }
            set { SetProperty(ref phoneNumber, value); }
        }

        private string email;
        public string Email
        {
            get { return email; }
            set { SetProperty(ref email, value); }
        }

        private bool isPublished;
        public bool IsPublished
        {
            get { return isPublished; }
            set { SetProperty(ref isPublished, value); }
        }

        private string countryId;
        public string CountryId
        {
            get { return countryId; }
            set { SetProperty(ref countryId, value); }
        }

        private string countryName;
        public string CountryName
        {
            get { return countryName; }
            set { SetProperty(ref countryName, value); }
        }

        private bool isChecked;
        public bool IsChecked
        {
            get { return isChecked; }
            set { SetProperty(ref isChecked, value); }
        }

        private bool isExpired;
        public bool IsExpired
        {
            get { return isExpired; }
            set { SetProperty(ref isExpired, value); }
        }

        /// <summary>
        /// Only Reload with a user argument sets this. Without a user it keeps its current value,
        /// which is false on a new item.
        /// </summary>
        private bool isOwnerActivity;
        public bool IsOwnerActivity
        {
            get { return isOwnerActivity; }
            set { SetProperty(ref isOwnerActivity, value); }
        }

        /// <summary>
        /// Stays null unless the recurrentFrequencies characteristic is present. The recurrent
        /// formatting checks for null before reading it.
        /// </summary>
        private ObservableCollection<RecurrenceDate> recurrenceDates;
        public ObservableCollection<RecurrenceDate> RecurrenceDates
        {
            get { return recurrenceDates; }
            set { SetProperty(ref recurrenceDates, value); }
        }

        /// <summary>
        /// Holds the same option sequence that produced StringLanguages. GenerateStringLanguages
        /// sets it.
        /// </summary>
        private IEnumerable<Option> langOptions;

        public IEnumerable<Option> LangOptions
        {
            get { return langOptions; }
            set { SetProperty(ref langOptions, value); }
        }

        /// <summary>
        /// Leaves every property at its initial value, for callers that fill the item themselves.
        /// </summary>
        public ActivityItem()
        {
        }

        /// <summary>
        /// Fills the new item through Reload. The optional user only decides IsOwnerActivity.
        /// </summary>
        public ActivityItem(Advertisement advertisement, WeshareUserItem user = null)
        {
            Reload(advertisement, user);
        }

        /// <summary>
        /// Overwrites properties from the advertisement. A property whose characteristic is missing
        /// keeps its current value, so reloading an existing item can keep older values for those
        /// fields. The advertisement and its Characteristics must not be null, because the method
        /// reads them directly.
        /// </summary>
        public void Reload(Advertisement advertisement, WeshareUserItem user = null)
        {
            EventName = advertisement.Title;
            EventDescription = advertisement.Description;
            AdvertisementId = advertisement.Id;
            ContactName = advertisement.ContactPerson.ToTileCase();
            // Null counts from the service become 0, and a null phone or email becomes an empty
            // string.
            Vacancies = advertisement.Vacancies ?? 0;
            AvailableVacancies = advertisement.AvailablesVacancies ?? 0;
            Assistants = advertisement.OccupiedVacancies ?? 0;
            PhoneNumber = advertisement.PhoneNumber ?? string.Empty;
            Email = advertisement.Email ?? string.Empty;
            UserImg = advertisement.UserImage.GetWeShareUserUrlImage();
            IsExpired = advertisement.Expired;
            Category = new SubcategoryItem(advertisement.Subcategory);
            // The item counts as a language activity when its subcategory's default name equals
            // the languageCategoryId setting. Reload can set this flag to true but never sets it
            // back to false.
            if (Category.Name != null && advertisement.Subcategory.Name.DefaultText == ConfigurationFacade.Configuration.WeShare["languageCategoryId"].ToString())
            {
                IsLanguageActivity = true;
            }
            if (user != null)
            {
                // Ownership compares the id of the advertisement's creator with the user's id.
                IsOwnerActivity = advertisement.CreationUser.Id == user.IdWeshareUser;
            }

            // This fallback header stays when there are no images, or when MainIndex matches no
            // position in the collection.
            HeaderImage = "no_photo.png";
            // A null Images makes the comparison null, which counts as false, so a missing image
            // block skips the loop in the same way as an empty one.
            if (advertisement.Images?.Collection.Count() > 0)
            {
                OriginImageList = advertisement.Images;
                ImageList = new List<string>();
                // i counts positions from zero so that the image at MainIndex becomes the header.
                // For example, MainIndex 1 with three images makes the second URL the header.
                var i = 0;
                foreach (var img in OriginImageList.Collection)
                {
                    var url = advertisementService.GetAdvertisementImageURL(advertisement.Category.Id, advertisement.Id, img);
                    ImageList.Add(url);
                    if (advertisement.Images.MainIndex == i)
                    {
                        HeaderImage = url;
                    }
                    i++;
                }
            }

            String timePeriod, timeFormattedStart, timeFormattedEnd;
            foreach (var characteristic in advertisement.Characteristics)
            {
                // A null characteristic or Field gives a null key. A null key matches no case, so
                // that entry is skipped.
                switch (characteristic?.Field?.Key)
                {
                    case LOCATION_COORDINATES_KEY:
                        LocationCoordinates = (string)characteristic.Data;
                        break;
                    case LOCATION_ADDRESS_KEY:
                        LocationAddress = (string)characteristic.Data;
                        break;
                    case ACTIVITY_START_DATE_KEY:
                        // Dates arrive as milliseconds held in a string. The cast throws if Data
                        // holds another type, and long.Parse throws on text that is not numeric;
                        // either failure stops Reload partway.
                        long actstartDate = long.Parse((string)characteristic.Data);
                        StartDate = GenericUtils.MillisecondsToDateTime(actstartDate);
                        break;
                    case ACTIVITY_START_TIME_KEY:
                        DateTime startDateTime = GenericUtils.MillisecondsToDateTime(long.Parse((string)characteristic.Data));
                        // Only the hour and the minute are kept. The seconds and the date part are
                        // dropped.
                        StartTime = new TimeSpan(startDateTime.Hour, startDateTime.Minute, 0);
                        break;
                    case ACTIVITY_END_DATE_KEY:
                        long actEndDateMs = long.Parse((string)characteristic.Data);
                        EndDate = GenericUtils.MillisecondsToDateTime(actEndDateMs);
                        break;
                    case ACTIVITY_END_TIME_KEY:
                        DateTime endDateTime = GenericUtils.MillisecondsToDateTime(long.Parse((string)characteristic.Data));
                        EndTime = new TimeSpan(endDateTime.Hour, endDateTime.Minute, 0);
                        break;
                    case ACTIVITY_WEEK_DAYS_KEY:
                        IEnumerable<Option> options = characteristic.Options;
                        WeekDaysKeys = new List<string>();
                        foreach (Option option in options)
                        {
                            WeekDaysKeys.Add(option.Key);
                        }
                        // WeekDaysKeys is rebuilt from scratch each time, so keys from an earlier
                        // load do not build up.
                        UsualActivityDays = Utils.WeShareUtils.GetStringDaysFromKeys(WeekDaysKeys);
                        break;
                    case ACTIVITY_ISRECURRENT_KEY:
                        IsRecurrentActivity = IsRecurrent = (bool)characteristic.Data;
                        break;
                    case ACTIVITY_ISPUNCTUAL_KEY:
                        IsPunctualActivity = (bool)characteristic.Data;
                        break;
                    case ACTIVITY_ISONLINE_KEY:
                        IsOnlineActivity = (bool)characteristic.Data;
                        break;
                    case ACTIVITY_RECURRENT_FRECUENCIES_KEY:
                        var recFrequenciesJson = (string)characteristic.Data;
                        // The JSON array is mapped onto RecurrenceDate through the weekday,
                        // startDateTime and endDateTime names.
                        RecurrenceDates = JsonConvert.DeserializeObject<ObservableCollection<RecurrenceDate>>(recFrequenciesJson);
                        break;
                    case ACTIVITY_ISLANGUAGE_KEY:
                        StringLanguages = GenerateStringLanguages(characteristic.Options);
                        break;
                }
            }
            // From here on the display text is built from the values gathered above, so this code
            // must stay after the loop. timePeriod remains empty unless the activity is punctual.
            timePeriod = "";
            // Both hour strings come from StartDate and EndDate, not from StartTime and EndTime.
            timeFormattedStart = WeShareUtils.GetHourFormattedFromDateTime(StartDate);
            timeFormattedEnd = WeShareUtils.GetHourFormattedFromDateTime(EndDate);
            if (IsRecurrentActivity)
            {
                // A recurrent activity gets a fixed resource text here. The IsRecurrent block
                // further down then replaces it with week days and dates. If both flags are set,
                // the punctual block below overwrites the text instead.
                TimeFormattedResultsPage = TextResources.weshare_publish_activity_recurrent;
            }
            else if (IsPunctualActivity)
            {
                var dateStr = StartDate.ToString("ddd dd MMM").ToTileCase();
                // Removes the last character of the formatted date text, whatever that character
                // is.
                dateStr = dateStr.Remove(dateStr.Length - 1);
                timePeriod = string.Format("{0}", dateStr);
            }
            // Combines the week-day text with the date. With days D and date T the result is "D,
            // T". With only days, timePeriod becomes D. With neither, it stays empty.
            if(!string.IsNullOrEmpty(timePeriod)) {
              if(!UsualActivityDays.IsNullOrEmpty()) {
                timePeriod = string.Format("{0}, {1}",UsualActivityDays,timePeriod);
              }
            } else {
              if(!UsualActivityDays.IsNullOrEmpty()) {
                timePeriod = UsualActivityDays;
              }
            }
            // If timePeriod is P and the hour strings are 10:00 and 12:00, the result is "P,
            // 10:00-12:00". An empty timePeriod still leaves the leading ", ". The punctual and
            // recurrent branches below overwrite this default.
            TimeFormatted = string.Format("{0}, {1}-{2}", timePeriod, timeFormattedStart, timeFormattedEnd);
            // Punctual takes precedence over recurrent: when both flags are set, only this branch
            // runs.
            if (IsPunctualActivity)
            {
                var startDateText = StartDate.ToString("ddd dd MMM").ToTileCase();
                var endDateText = EndDate.ToString("ddd dd MMM").ToTileCase();
                // The same-day test compares the formatted day texts. If both render as S,
                // TimeFormatted is "S, h1 - h2". If the days differ, for example S and E, it is
                // "S, h1 - E, h2".
                if (string.Equals(startDateText, endDateText))
                {
                    TimeFormattedResultsPage = string.Format("{0}", startDateText);
                    TimeFormatted = string.Format("{0}, {1} - {2}", startDateText, timeFormattedStart, timeFormattedEnd);
                }
                else
                {
                    TimeFormattedResultsPage = string.Format("{0} - {1}", startDateText, endDateText);
                    TimeFormatted = string.Format("{0}, {1} - {2}, {3}", startDateText, timeFormattedStart, endDateText, timeFormattedEnd);
                }
            }
            else if (IsRecurrent)
            {
                // Recurrent dates show the day and the month only, with no weekday name.
                var startDateText = StartDate.ToString("dd MMM").ToTileCase();
                var endDateText = EndDate.ToString("dd MMM").ToTileCase();
                var weekDays = "";
                if(RecurrenceDates != null) {
                  // A single recurrence uses the _recurrence abbreviation resources, while several
                  // use the plain abbreviations joined by commas. A code other than L, M, X, J, V,
                  // S or D adds nothing.
                  if(RecurrenceDates.Count() == 1) {
                    switch (RecurrenceDates[0].Weekday)
                    {
                        case "L":
                            weekDays = TextResources.monday_abbreviation_recurrence;
                            break;
                        case "M":
                            weekDays = TextResources.tuesday_abbreviation_recurrence;
                            break;
                        case "X":
                            weekDays = TextResources.wednesday_abbreviation_recurrence;
                            break;
                        case "J":
                            weekDays = TextResources.thursday_abbreviation_recurrence;
                            break;
                        case "V":
                            weekDays = TextResources.friday_abbreviation_recurrence;
                            break;
                        case "S":
                            weekDays = TextResources.saturday_abbreviation_recurrence;
                            break;
                        case "D":
                            weekDays = TextResources.sunday_abbreviation_recurrence;
                            break;
                    }
                  }
                  else {
                    // For entries L and X, weekDays becomes the Monday and Wednesday abbreviations
                    // joined by one comma once the trailing comma is removed below.
                    foreach (var eDate in RecurrenceDates)
                    {
                        switch (eDate.Weekday)
                        {
                            case "L":
                                weekDays += TextResources.monday_abbreviation + ",";
                                break;
                            case "M":
                                weekDays += TextResources.tuesday_abbreviation + ",";
                                break;
                            case "X":
                                weekDays += TextResources.wednesday_abbreviation + ",";
                                break;
                            case "J":
                                weekDays += TextResources.thursday_abbreviation + ",";
                                break;
                            case "V":
                                weekDays += TextResources.friday_abbreviation + ",";
                                break;
                            case "S":
                                weekDays += TextResources.saturday_abbreviation + ",";
                                break;
                            case "D":
                                weekDays += TextResources.sunday_abbreviation + ",";
                                break;
                        }
                    }
                    // This removes the trailing comma. If no entry has a known code, weekDays is
                    // left empty; an empty collection takes this path too.
                    if (weekDays.Length > 0) weekDays = weekDays.Remove(weekDays.Length - 1);
                  }
                    // weekDays is empty when RecurrenceDates is null, so only the space and the
                    // dates remain.
                    TimeFormattedResultsPage = string.Format("{0} {1} - {2}", weekDays, startDateText, endDateText);
                    TimeFormatted = string.Format("{0} - {1}", startDateText, endDateText);
                    // When the start and end dates render the same, a single date is shown.
                    if (string.Equals(startDateText, endDateText))
                    {
                        TimeFormattedResultsPage = string.Format("{0} {1}", weekDays, startDateText);
                        TimeFormatted = string.Format("{0}", startDateText);
                    }
                }
            }
            // State is wrapped last, after all the display text is set.
            this.State = new State(advertisement.State);
        }

        /// <summary>
        /// Joins the option names with ", " and stores the options in LangOptions as a side effect.
        /// For example, names A and B give "A, B". An empty sequence gives an empty string.
        /// </summary>
        public string GenerateStringLanguages(IEnumerable<Option> options)
        {
            var stringLanguages = "";
            foreach (var opt in options)
            {
                stringLanguages = stringLanguages + opt.Name.ToString() + ", ";
            }
            if (stringLanguages.Length >= 2) stringLanguages = stringLanguages.Remove(stringLanguages.Length - 2);
            // The same sequence object is stored, so a lazily evaluated source would be enumerated
            // again whenever LangOptions is read.
            LangOptions = options;
            return stringLanguages;
        }
    }
}
