/*
 * Maps a country with its ids, code, translated description and default currency.
 */
using Brarovo.Solrivik.WeShare.Service.Model;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.WeShare.Service.Model
{
    public class Country
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("countryID")]
        public string CountryID { get; set; }
        [JsonProperty("code")]
        public string Code { get; set; }
        [JsonProperty("description")]
        public TranslatedText Description { get; set; }
        [JsonProperty("defaultCurrency")]
        public Currency DefaultCurrency { get; set; }
        /// <summary>
        /// JsonIgnore keeps this computed text out of serialization.
        /// </summary>
        [JsonIgnore]
        public string DescriptionTranslate { get {
                // Returns an empty string rather than null when there is no description, unlike
                // Category.TranslatedName.
                if (Description == null)
                {
                    return "";
                }
                else
                {
                    return Description.ToString();
                }
            } }
    }
}
