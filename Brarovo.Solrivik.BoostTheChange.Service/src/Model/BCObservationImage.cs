/*
 * Wraps a single image URL read from the "url" key.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class BCObservationImage
    {
        [JsonProperty("url")]
        public string Url { get; set; }
    }
}
