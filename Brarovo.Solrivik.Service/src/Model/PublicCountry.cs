/*
 * Binds a country entry: a display name, a numeric "id" mapped to CountryId, and an ISO code
 * string.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class PublicCountry
    {
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("id")]
        public long CountryId { get; set; }
        [JsonProperty("codIso")]
        public string CodIso { get; set; }
    }
}
