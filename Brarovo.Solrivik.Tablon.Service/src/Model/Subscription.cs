/*
 * Records a user subscription by the country it covers.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Tablon.Service.Model
{
    public class Subscription
    {
        [JsonProperty("country")]
        public Country Country { get; set; }
    }
}
