/*
 * Sends a country by its id alone, under the JSON key id.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Tablon.Service.Model
{
    public class CountryForm
    {
        [JsonProperty("id")]
        public string Id { get; set; }
    }
}
