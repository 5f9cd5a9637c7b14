/*
 * Models activity recurrences in two forms. RecurrenceDate is the JSON shape of one weekly slot,
 * with a weekday code and start and end instants stored as millisecond strings, and it can format
 * itself for display. ActivityRecurrence is the editable form, with separate dates, times and
 * punctual or recurrent flags. It is built either from a RecurrenceDate or from a picker choice
 * plus advertisement characteristics. Both map the single-letter codes L, M, X, J, V, S and D onto
 * the Monday-to-Sunday resources.
 */
using System;
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.WeShare.Utils;
using Brarovo.Solrivik.WeShare.Service.Model;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.WeShare.Model
{
    public class RecurrenceDate
    {
        [JsonProperty("weekday")]
        public string Weekday { get; set; }

        [JsonProperty("startDateTime")]
        public string StartDateTime { get; set; }

        [JsonProperty("endDateTime")]
        public string EndDateTime { get; set; }

        /// <summary>
        /// This property is not serialized. Every read parses both millisecond strings, so a null
        /// or non-numeric value makes long.Parse throw. An unknown weekday code leaves day empty,
        /// and the result then starts with a space.
        /// </summary>
        [JsonIgnore]
        public string FormatedRange
        {
            get
            {
                DateTime start = GenericUtils.MillisecondsToDateTime(long.Parse(StartDateTime));
                DateTime end = GenericUtils.MillisecondsToDateTime(long.Parse(EndDateTime));
                string startHour = WeShareUtils.GetHourFormattedFromDateTime(start);
                string endHour = WeShareUtils.GetHourFormattedFromDateTime(end);
                var day = "";
                switch (Weekday)
                {
                    case "L":
                        day += TextResources.monday_abbreviation_recurrence;
                        break;
                    case "M":
                        day += TextResources.tuesday_abbreviation_recurrence;
                        break;
                    case "X":
                        day += TextResources.wednesday_abbreviation_recurrence;
                        break;
                    case "J":
                        day += TextResources.thursday_abbreviation_recurrence;
                        break;
                    case "V":
                        day += TextResources.friday_abbreviation_recurrence;
                        break;
                    case "S":
                        day += TextResources.saturday_abbreviation_recurrence;
                        break;
                    case "D":
                        day += TextResources.sunday_abbreviation_recurrence;
                        break;
                }
                return string.Format("{0} {1} - {2}", day, startHour, endHour);
            }
        }
    }

    public class ActivityRecurrence
    {
        /// <summary>
        /// These defaults describe a punctual activity. The constructors that call ResetRecurrences
        /// clear IsPunctualActivity again.
        /// </summary>
        public string PickerItemSelected { get; set; } = "isPunctual";
        public DateTime StartDate { get; set; }
        public TimeSpan StartTime { get; set; }
        public DateTime EndDate { get; set; }
        public TimeSpan EndTime { get; set; }
        public bool IsRecurrentActivity { get; set; }
        public bool IsPunctualActivity { get; set; } = true;
        public string WeekDayKey { get; set; }
        /// <summary>
        /// Gives a Monday-first position from 0 to 6. Any other code, including null, gives 7, one
        /// past Sunday.
        /// </summary>
        public int WeekDayIndex
        {
            get
            {
                switch (WeekDayKey)
                {
                    case "L": return 0;
                    case "M": return 1;
                    case "X": return 2;
                    case "J": return 3;
                    case "V": return 4;
                    case "S": return 5;
                    case "D": return 6;
                    default: return 7;
                }
            }
        }
        /// <summary>
        /// Joins the two time strings with a bare hyphen. For example, 10:00 and 12:00 give
        /// "10:00-12:00".
        /// </summary>
        public string Schedule
        {
            get
            {
                string startHour = WeShareUtils.GetHourFormattedFromTimeSpan(StartTime);
                string endHour = WeShareUtils.GetHourFormattedFromTimeSpan(EndTime);
                return string.Format("{0}-{1}", startHour, endHour);
            }
        }
        /// <summary>
        /// An unknown or null code gives an empty string rather than throwing.
        /// </summary>
        public string WeekDay
        {
            get
            {
                switch (WeekDayKey)
                {
                    case "L": return TextResources.monday;
                    case "M": return TextResources.tuesday;
                    case "X": return TextResources.wednesday;
                    case "J": return TextResources.thursday;
                    case "V": return TextResources.friday;
                    case "S": return TextResources.saturday;
                    case "D": return TextResources.sunday;
                    default: return "";
                }
            }
        }

        public ActivityRecurrence()
        {

        }

        /// <summary>
        /// The dates and times come from the same parsed instants, so StartTime and EndTime keep
        /// their seconds. Both flags end up false, because ResetRecurrences runs first and nothing
        /// sets them afterwards.
        /// </summary>
        public ActivityRecurrence(RecurrenceDate rDate)
        {
            ResetRecurrences();
            StartDate = long.Parse(rDate.StartDateTime).UnixMilisecondsToDateTime();
            EndDate = long.Parse(rDate.EndDateTime).UnixMilisecondsToDateTime();
            StartTime = new TimeSpan(StartDate.Hour, StartDate.Minute, StartDate.Second);
            EndTime = new TimeSpan(EndDate.Hour, EndDate.Minute, EndDate.Second);
            WeekDayKey = rDate.Weekday;
        }

        /// <summary>
        /// PickerItemSelected changes only for online or isRecurrent; any other value keeps
        /// isPunctual. A null pickerItemSelected throws at the first Equals.
        /// </summary>
        public ActivityRecurrence(string pickerItemSelected, IEnumerable<Characteristic> characteristics) : this()
        {
            if(pickerItemSelected.Equals("online") || pickerItemSelected.Equals("isRecurrent")) {
                PickerItemSelected = pickerItemSelected;
            }
            ResetRecurrences();
            // When characteristics are present, the flags come only from the isPunctual and
            // isRecurrent entries, so both stay false if neither entry is there.
            if (characteristics.IsNotNullOrEmpty())
            {
                foreach (var characteristic in characteristics)
                {
                    if (characteristic.Field.Key.Equals("startDate"))
                    {
                        StartDate = GenericUtils.MillisecondsToDateTime(long.Parse(characteristic.Data.ToString()));

                    }
                    else if (characteristic.Field.Key.Equals("startDateTime"))
                    {
                        // The time is read from StartDate as already parsed, so startDate must
                        // come before startDateTime in the sequence. Otherwise StartTime is
                        // midnight, taken from the default date.
                        StartTime = new TimeSpan(StartDate.Hour, StartDate.Minute, StartDate.Second);
                    }
                    else if (characteristic.Field.Key.Equals("endDate"))
                    {
                        EndDate = GenericUtils.MillisecondsToDateTime(long.Parse(characteristic.Data.ToString()));
                    }
                    else if (characteristic.Field.Key.Equals("endDateTime"))
                    {
                        // The same order rule applies here: endDate must come before endDateTime.
                        EndTime = new TimeSpan(EndDate.Hour, EndDate.Minute, EndDate.Second);
                    }

                    if (characteristic.Field.Key.Equals("isPunctual"))
                    {
                        IsPunctualActivity = (bool)characteristic.Data;
                    }
                    else if (characteristic.Field.Key.Equals("isRecurrent"))
                    {
                        IsRecurrentActivity = (bool)characteristic.Data;
                    }
                }
            }
            else
            {
                // With no characteristics, both the start and the end are set to today's date and
                // the current time to the second.
                EndDate = StartDate = DateTime.Now.Date;
                EndTime = StartTime = new TimeSpan(DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                // A value equal to the localized resource text, or to isPunctual, makes the
                // activity punctual. isRecurrent makes it recurrent. online or any other value
                // leaves both flags false.
                if (pickerItemSelected.Equals(TextResources.weshare_publish_activity_event_recurrence))
                {
                    IsPunctualActivity = true;
                }else if (pickerItemSelected.Equals("isPunctual"))
                {
                    IsPunctualActivity = true;
                }
                else if (pickerItemSelected.Equals("isRecurrent"))
                {
                    IsRecurrentActivity = true;
                }
            }
        }

        private void ResetRecurrences()
        {
            IsPunctualActivity = IsRecurrentActivity = false;
        }
    }
}
