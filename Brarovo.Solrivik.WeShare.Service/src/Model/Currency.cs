/*
 * Maps a currency with its two ids, translated description and symbol, exactly as they appear in
 * the JSON.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.WeShare.Service.Model
{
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
