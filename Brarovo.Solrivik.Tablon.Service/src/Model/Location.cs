/*
 * Holds a coordinate pair from the server and exposes its two entries as named values.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Tablon.Service.Model
{
    public class Location
    {
        [JsonProperty("coordinates")]
        public double?[] Coordinates { get; set; }

        [JsonIgnore]
        public double? Latitude
        {
            // Index 0 is read as latitude and index 1 as longitude. Both are null when Coordinates
            // is null.
            get { return Coordinates?[0]; }
        }

        [JsonIgnore]
        public double? Longitude
        {
            get { return Coordinates?[1]; }
        }

        [JsonProperty("valid")]
        public bool IsValid { get; set; }
    }
}
