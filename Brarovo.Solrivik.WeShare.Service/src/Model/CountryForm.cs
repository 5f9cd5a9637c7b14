/*
 * Carries only a country id, which is set through an object initializer, as AdvertisementForm
 * does.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.WeShare.Service.Model
{
    public class CountryForm
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        public CountryForm()
        {

        }
    }
}
