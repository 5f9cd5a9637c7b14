/*
 * A country entry from IBCParticipationQLService.GetCountries, with its display name and
 * countryId.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model.Participation
{
    public class Country
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("countryId")]
        public string CountryId { get; set; }
    }
}
