/*
 * Maps a country record, with its default currency, approval flag and manager addresses, and
 * provides a display description.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Tablon.Service.Model
{
    /// <summary>
    /// Class representing a country from database
    /// </summary>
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

        [JsonProperty("approvalRequired")]
        public bool? ApprovalRequired { get; set; }

        /// <summary>
        /// A single string, not a list; nothing here splits it.
        /// </summary>
        [JsonProperty("managersEmails")]
        public string ManagersEmails { get; set; }

        #region Translated data 

        /// <summary>
        /// Left out of the JSON. It returns an empty string instead of null when Description is
        /// missing, and otherwise returns the text for the current language.
        /// </summary>
        [JsonIgnore]
        public string DescriptionTranslate
        {
            get
            {
                if (Description == null)
                    return "";
                return Description.ToString();
            }
        }

        #endregion
    }
}
