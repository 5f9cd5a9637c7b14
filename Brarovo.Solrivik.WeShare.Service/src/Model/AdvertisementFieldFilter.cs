/*
 * Pairs a type and a key with a value of any type, so Json.NET writes whatever object the caller
 * assigns.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.WeShare.Service.Model
{
	public class AdvertisementFieldFilter
	{

        [JsonProperty("type")]
        public string Type { get; set; }
        [JsonProperty("key")]
        public string Key { get; set; }
        [JsonProperty("value")]
        public object Value { get; set; }

    }
}
