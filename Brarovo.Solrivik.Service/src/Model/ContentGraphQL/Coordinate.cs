/*
 * Holds a latitude/longitude pair as strings, so callers must parse them before doing any numeric
 * work.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model.ContentGraphQL
{
    public class Coordinate
    {
        [JsonProperty(PropertyName = "latitude")]
        public string Latitude { get; set; }

        [JsonProperty(PropertyName = "longitude")]
        public string Longitude { get; set; }
    }
}
