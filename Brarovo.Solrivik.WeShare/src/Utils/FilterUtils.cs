using System;
using System.Globalization;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.WeShare.Service.Model;

namespace Brarovo.Solrivik.WeShare.Utils
{
    public static class FilterUtils
    {
        /// <summary>
        /// A MAP filter on the field key: the advertisements whose coordinates lie within the
        /// distance of the place, e.g. point "40.4,-3.7" and distance "15".
        /// </summary>
        public static AdvertisementFieldFilter AddCoordinateFilter(string key, Place place, string distance)
        {
            return new AdvertisementFieldFilter
            {
                Type = "MAP",
                Key = key,
                Value = new AdvertisementCoordinateFieldFilter
                {
                    Point = place.Latitude.ToString(CultureInfo.InvariantCulture) + "," + place.Longitude.ToString(CultureInfo.InvariantCulture),
                    Distance = distance
                }
            };
        }

        /// <summary>
        /// The day key of the date: L, M, X, J, V, S or D for Monday to Sunday.
        /// </summary>
        public static string GetDayOfWeekKey(DateTime date)
        {
            switch (date.DayOfWeek)
            {
                case DayOfWeek.Monday:
                    return "L";
                case DayOfWeek.Tuesday:
                    return "M";
                case DayOfWeek.Wednesday:
                    return "X";
                case DayOfWeek.Thursday:
                    return "J";
                case DayOfWeek.Friday:
                    return "V";
                case DayOfWeek.Saturday:
                    return "S";
                default:
                    return "D";
            }
        }
    }
}
