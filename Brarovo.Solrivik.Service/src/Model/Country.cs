/*
 * Maps a country record whose display name may arrive under either "country" or "name". Each key
 * fills its own property.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class Country
    {
        [JsonProperty("countryId")]
        public string CountryId { get; set; }

        [JsonProperty("country")]
        public string Name { get; set; }

        [JsonProperty("name")]
        public string NameAlternative { get; set; }
    }
}
