/*
 * Maps a currency record with its identifiers, translatable description and symbol.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Tablon.Service.Model
{
    // Represents a currency
    public class Currency
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("currencyID")]
        public string CurrencyID { get; set; }

        [JsonProperty("description")]
        public TranslatedText Description { get; set; }

        [JsonProperty("symbol")]
        public string Symbol { get; set; }
    }
}
