/*
 * Holds coordinates as an array of nullable doubles, with computed Latitude and Longitude that are
 * not serialized.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.WeShare.Service.Model
{
    public class Location
    {
        [JsonProperty("coordinates")] public double?[] Coordinates { get; set; }
        [JsonProperty("valid")] public bool IsValid { get; set; }

        /// <summary>
        /// Index 0 is read as latitude and index 1 as longitude. A null array gives null, while an
        /// array that is too short throws IndexOutOfRangeException.
        /// </summary>
        [JsonIgnore] public double? Latitude => Coordinates?[0];
        [JsonIgnore] public double? Longitude => Coordinates?[1];
    }
}
