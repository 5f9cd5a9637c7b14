/*
 * Turns an Advertisement for a shared-car trip into bindable fields. The constructor that takes an
 * advertisement hands over to Reload, which copies the top-level values and then walks
 * Characteristics, matching each field key against the key constants. It then builds the formatted
 * times and finally the State. The formatted times are built after the loop because they read
 * IsUsualTrip and the dates, so the order in which characteristics arrive does not change them.
 * The parameterless constructor leaves every field at its default.
 */
using System;
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.WeShare.Service.Model;
using Brarovo.Solrivik.WeShare.Utils;

namespace Brarovo.Solrivik.WeShare.Model
{
    /// <summary>
    /// A display-ready trip built from an Advertisement of the carpooling category, the car twin
    /// of ActivityItem. Each setter raises a change notification, so a bound view updates when
    /// Reload rewrites a field.
    /// </summary>
    public class ShareCarItem : ObservableObject
    {
        /// <summary>
        /// Matched against Field.Key by the switch's ordinal, case-sensitive comparison, so a key
        /// that differs only in case falls through and its value is ignored.
        /// </summary>
        private const string ORIGIN_ADDRESS_KEY = "originAddress";
        private const string ORIGIN_COORDINATES_KEY = "originCoordinates";
        private const string DESTINY_ADDRESS_KEY = "destinationAddress";
        private const string DESTINY_COORDINATES_KEY = "destinationCoordinates";
        private const string OUTWARD_JOURNEY_DATE_KEY = "outwardJourneyDate";
        private const string OUTWARD_JOURNEY_TIME_KEY = "outwardJourneyTime";
        private const string RETURN_JOURNEY_DATE_KEY = "returnJourneyDate";
        private const string RETURN_JOURNEY_TIME_KEY = "returnJourneyTime";
        private const string OUTWARD_JOURNEY_ONLY_KEY = "outwardJourneyOnly";
        private const string USUAL_ROUTE_KEY = "usualRoute";
        private const string USUAL_ROUTE_DAYS_KEY = "usualRouteDays";
        private const string EXPRESS_ROUTE_KEY = "expressRoute";
        private const string CAR_MODEL_KEY = "carModel";
        private const string CAR_COLOUR_KEY = "carColour";

        private string advertisementId;
        public string AdvertisementId
        {
            get { return advertisementId; }
            set { SetProperty(ref advertisementId, value); }
        }

        private string contactName;
        public string ContactName
        {
            get { return contactName; }
            set { SetProperty(ref contactName, value); }
        }

        private string userImg;
        public string UserImg
        {
            get { return userImg; }
            set { SetProperty(ref userImg, value); }
        }

        private string originAddress;
        public string OriginAddress
        {
            get { return originAddress; }
            set { SetProperty(ref originAddress, value); }
        }

        private string originCoordinates;
        public string OriginCoordinates
        {
            get { return originCoordinates; }
            set { SetProperty(ref originCoordinates, value); }
        }

        private string destinyAddress;
        public string DestinyAddress
        {
            get { return destinyAddress; }
            set { SetProperty(ref destinyAddress, value); }
        }

        private string destinyCoordinates;
        public string DestinyCoordinates
        {
            get { return destinyCoordinates; }
            set { SetProperty(ref destinyCoordinates, value); }
        }

        /// <summary>
        /// Holds only the day; the hour is kept in OriginStartTime.
        /// </summary>
        private DateTime originStartDate;
        public DateTime OriginStartDate
        {
            get { return originStartDate; }
            set { SetProperty(ref originStartDate, value); }
        }

        /// <summary>
        /// Hour and minute of the outward trip; the seconds are always zero.
        /// </summary>
        private TimeSpan originStartTime;
        public TimeSpan OriginStartTime
        {
            get { return originStartTime; }
            set { SetProperty(ref originStartTime, value); }
        }

        /// <summary>
        /// Built by FormatJourney at the end of Reload and never read from a characteristic.
        /// </summary>
        private string originStartTimeFormatted;
        public string OriginStartTimeFormatted
        {
            get { return originStartTimeFormatted; }
            set { SetProperty(ref originStartTimeFormatted, value); }
        }

        /// <summary>
        /// On a fresh instance with no return characteristics, this stays DateTime.MinValue and
        /// DestinyReturnTime stays zero, yet DestinyReturnTimeFormatted is still built from them.
        /// </summary>
        private DateTime destinyReturnDate;
        public DateTime DestinyReturnDate
        {
            get { return destinyReturnDate; }
            set { SetProperty(ref destinyReturnDate, value); }
        }

        private TimeSpan destinyReturnTime;
        public TimeSpan DestinyReturnTime
        {
            get { return destinyReturnTime; }
            set { SetProperty(ref destinyReturnTime, value); }
        }

        private string destinyReturnTimeFormatted;
        public string DestinyReturnTimeFormatted
        {
            get { return destinyReturnTimeFormatted; }
            set { SetProperty(ref destinyReturnTimeFormatted, value); }
        }

        private bool isOnlyGoing;
        public bool IsOnlyGoing
        {
            get { return isOnlyGoing; }
            set { SetProperty(ref isOnlyGoing, value); }
        }

        private bool isUsualTrip;
        public bool IsUsualTrip
        {
            get { return isUsualTrip; }
            set { SetProperty(ref isUsualTrip, value); }
        }

        private string usualRouteDays;
        public string UsualRouteDays
        {
            get { return usualRouteDays; }
            set { SetProperty(ref usualRouteDays, value); }
        }

        /// <summary>
        /// A new list is made each time the days characteristic is read; on a fresh instance
        /// without that characteristic, this and UsualRouteDays stay null.
        /// </summary>
        private List<string> usualRouteDaysKeys;
        public List<string> UsualRouteDaysKeys
        {
            get { return usualRouteDaysKeys; }
            set { SetProperty(ref usualRouteDaysKeys, value); }
        }

        private bool isExpressRoute;
        public bool IsExpressRoute
        {
            get { return isExpressRoute; }
            set { SetProperty(ref isExpressRoute, value); }
        }

        private string carModel;
        public string CarModel
        {
            get { return carModel; }
            set { SetProperty(ref carModel, value); }
        }

        private string carColour;
        public string CarColour
        {
            get { return carColour; }
            set { SetProperty(ref carColour, value); }
        }

        private int vacancies;
        public int Vacancies
        {
            get { return vacancies; }
            set { SetProperty(ref vacancies, value); }
        }

        /// <summary>
        /// None of the three counts is derived from the others: Vacancies, AvailableVacancies and
        /// OccupiedVacancies are copied separately, so they agree only if the advertisement's
        /// counts do.
        /// </summary>
        private int availableVacancies;
        public int AvailableVacancies
        {
            get { return availableVacancies; }
            set { SetProperty(ref availableVacancies, value); }
        }

        private int occupiedVacancies;
        public int OccupiedVacancies
        {
            get { return occupiedVacancies; }
            set { SetProperty(ref occupiedVacancies, value); }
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

        /// <summary>
        /// Replaced at the end of every Reload by a new State built from the advertisement's state.
        /// </summary>
        private State state;
        public State State
        {
            get { return state; }
            set { SetProperty(ref state, value); }
        }

        /// <summary>
        /// Reload never touches this, so a selection survives a reload.
        /// </summary>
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
        /// Reload never writes this; NextTripRequestItem's factories set it after construction.
        /// </summary>
        private bool isPublished;
        public bool IsPublished
        {
            get { return isPublished; }
            set { SetProperty(ref isPublished, value); }
        }

        /// <summary>
        /// True when the advertisement's creation user id equals the given user's IdWeshareUser.
        /// </summary>
        private bool isOwnerTrip;
        public bool IsOwnerTrip
        {
            get { return isOwnerTrip; }
            set { SetProperty(ref isOwnerTrip, value); }
        }

        public ShareCarItem()
        {
        }

        /// <summary>
        /// Without a user, IsOwnerTrip stays false.
        /// </summary>
        public ShareCarItem(Advertisement advertisement, WeshareUserItem user = null)
        {
            Reload(advertisement, user);
        }

        /// <summary>
        /// Overwrites this instance in place from the advertisement. Fields whose characteristic is
        /// missing keep their earlier values. Dates and times arrive as strings of epoch
        /// milliseconds and flags as booleans, as the publish form writes them.
        /// </summary>
        public void Reload(Advertisement advertisement, WeshareUserItem user = null)
        {
            AdvertisementId = advertisement.Id;
            ContactName = advertisement.ContactPerson.ToTileCase();
            UserImg = advertisement.UserImage.GetWeShareUserUrlImage();
            // Missing counts become 0 and a missing phone or email becomes an empty string, so
            // bound views get values rather than nulls.
            Vacancies = advertisement.Vacancies ?? 0;
            AvailableVacancies = advertisement.AvailablesVacancies ?? 0;
            OccupiedVacancies = advertisement.OccupiedVacancies ?? 0;
            PhoneNumber = advertisement.PhoneNumber ?? string.Empty;
            Email = advertisement.Email ?? string.Empty;
            IsExpired = advertisement.Expired;
            // IsOwnerTrip is written only when a user is given; a Reload without one keeps the
            // value set before.
            if (user != null)
            {
                IsOwnerTrip = advertisement.CreationUser.Id == user.IdWeshareUser;
            }

            // An entry that is null or has no Field yields a null key and matches no case, and an
            // unknown key matches none either, so both are skipped. When a key appears twice, the
            // later entry wins.
            foreach (var characteristic in advertisement.Characteristics)
            {
                switch (characteristic?.Field?.Key)
                {
                    case ORIGIN_ADDRESS_KEY:
                        OriginAddress = (string)characteristic.Data;
                        break;
                    case ORIGIN_COORDINATES_KEY:
                        OriginCoordinates = (string)characteristic.Data;
                        break;
                    case DESTINY_ADDRESS_KEY:
                        DestinyAddress = (string)characteristic.Data;
                        break;
                    case DESTINY_COORDINATES_KEY:
                        DestinyCoordinates = (string)characteristic.Data;
                        break;
                    case OUTWARD_JOURNEY_DATE_KEY:
                        // Data must be a string of epoch milliseconds. Any other type fails the
                        // cast, and non-numeric text makes long.Parse throw; either exception ends
                        // Reload with only the earlier fields rewritten. .Date keeps the day and
                        // drops the hour.
                        OriginStartDate = GenericUtils.MillisecondsToDateTime(long.Parse((string)characteristic.Data)).Date;
                        break;
                    case OUTWARD_JOURNEY_TIME_KEY:
                        // Only the hour and minute are kept, so a value read as 08:30:45 becomes
                        // 08:30:00. The day is discarded, because it comes from the date key.
                        DateTime outwardTime = GenericUtils.MillisecondsToDateTime(long.Parse((string)characteristic.Data));
                        OriginStartTime = new TimeSpan(outwardTime.Hour, outwardTime.Minute, 0);
                        break;
                    case RETURN_JOURNEY_DATE_KEY:
                        DestinyReturnDate = GenericUtils.MillisecondsToDateTime(long.Parse((string)characteristic.Data)).Date;
                        break;
                    case RETURN_JOURNEY_TIME_KEY:
                        DateTime returnTime = GenericUtils.MillisecondsToDateTime(long.Parse((string)characteristic.Data));
                        DestinyReturnTime = new TimeSpan(returnTime.Hour, returnTime.Minute, 0);
                        break;
                    case OUTWARD_JOURNEY_ONLY_KEY:
                        // Data is unboxed as bool, so it must arrive as a boolean; a string such
                        // as "true" throws InvalidCastException.
                        IsOnlyGoing = (bool)characteristic.Data;
                        break;
                    case USUAL_ROUTE_KEY:
                        IsUsualTrip = (bool)characteristic.Data;
                        break;
                    case USUAL_ROUTE_DAYS_KEY:
                        // The days come from the characteristic's Options, not from its Data. Each
                        // option's Key is added in order, and WeShareUtils then turns the key list
                        // into the text shown.
                        UsualRouteDaysKeys = new List<string>();
                        foreach (Option option in characteristic.Options)
                        {
                            UsualRouteDaysKeys.Add(option.Key);
                        }
                        UsualRouteDays = WeShareUtils.GetStringDaysFromKeys(UsualRouteDaysKeys);
                        break;
                    case EXPRESS_ROUTE_KEY:
                        IsExpressRoute = (bool)characteristic.Data;
                        break;
                    case CAR_MODEL_KEY:
                        CarModel = (string)characteristic.Data;
                        break;
                    case CAR_COLOUR_KEY:
                        CarColour = (string)characteristic.Data;
                        break;
                }
            }

            // A usual trip repeats on its days, so only the hour is shown; a single trip shows its
            // date too, e.g. "Mon 05 Mar, 08:30".
            OriginStartTimeFormatted = FormatJourney(OriginStartDate, OriginStartTime);
            // Formatted even for a one-way trip, using whatever return date and time the instance
            // holds.
            DestinyReturnTimeFormatted = FormatJourney(DestinyReturnDate, DestinyReturnTime);

            this.State = new State(advertisement.State);
        }

        /// <summary>
        /// Reads IsUsualTrip, so it must run after the characteristic loop has set it; when
        /// IsUsualTrip is true, the date argument is ignored.
        /// </summary>
        private string FormatJourney(DateTime date, TimeSpan time)
        {
            var hour = WeShareUtils.GetHourFormattedFromTimeSpan(time);
            if (IsUsualTrip)
            {
                return hour;
            }
            // "ddd" and "MMM" take the abbreviated day and month names from the current culture.
            // These pass through ToTileCase, and then the hour is appended after a comma.
            return string.Format("{0}, {1}", date.ToString("ddd dd MMM").ToTileCase(), hour);
        }
    }
}
