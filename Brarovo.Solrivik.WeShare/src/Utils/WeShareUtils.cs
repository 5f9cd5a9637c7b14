using System;
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Localization;

namespace Brarovo.Solrivik.WeShare.Utils
{
    public static class WeShareUtils
    {
        /// <summary>
        /// Hour and minutes, e.g. "08:30".
        /// </summary>
        public static string GetHourFormattedFromDateTime(DateTime dateTime)
        {
            return dateTime.ToString("HH:mm");
        }

        /// <summary>
        /// Hour and minutes, e.g. "08:30".
        /// </summary>
        public static string GetHourFormattedFromTimeSpan(TimeSpan time)
        {
            return time.ToString(@"hh\:mm");
        }

        /// <summary>
        /// Joins the short names of the day keys L, M, X, J, V, S and D (Monday to Sunday) with
        /// ", ", e.g. {L, X} gives "Mon, Wed"; unknown keys are skipped.
        /// </summary>
        public static string GetStringDaysFromKeys(List<string> keys)
        {
            var days = new List<string>();
            foreach (var key in keys)
            {
                switch (key)
                {
                    case "L":
                        days.Add(TextResources.monday_abbreviation);
                        break;
                    case "M":
                        days.Add(TextResources.tuesday_abbreviation);
                        break;
                    case "X":
                        days.Add(TextResources.wednesday_abbreviation);
                        break;
                    case "J":
                        days.Add(TextResources.thursday_abbreviation);
                        break;
                    case "V":
                        days.Add(TextResources.friday_abbreviation);
                        break;
                    case "S":
                        days.Add(TextResources.saturday_abbreviation);
                        break;
                    case "D":
                        days.Add(TextResources.sunday_abbreviation);
                        break;
                }
            }
            return string.Join(", ", days);
        }
    }
}
