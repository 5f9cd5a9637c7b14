/*
 * Holds a country's id and name, mapped from the JSON keys countryId and name.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.InStories.Service
{
    public class ISCountry
    {
        [JsonProperty("countryId")]
        public string CountryId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
