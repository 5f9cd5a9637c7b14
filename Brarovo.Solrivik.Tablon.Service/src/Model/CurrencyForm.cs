/*
 * Carries only a currency id, for referring to a currency by reference.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Tablon.Service.Model
{
    public class CurrencyForm
    {
        [JsonProperty("id")]
        public string Id { get; set; }
    }
}
