/*
 * Holds a point and a distance, both kept as strings and written under the JSON names point and
 * distance.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.WeShare.Service.Model
{
	public class AdvertisementCoordinateFieldFilter
	{
        
        [JsonProperty("point")]
        public string Point { get; set; }
        [JsonProperty("distance")]
        public string Distance { get; set; }

    }
}
