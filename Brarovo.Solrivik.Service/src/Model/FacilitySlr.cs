/*
 * Flat facility record with the same header fields as Facility, but with content spread over two
 * string lists. These lists read the keys titleRev1 and rich_text, the same keys Content uses.
 * Both lists pass through SingleOrArrayConverter<string>, and the icon comes from icon_url rather
 * than icon.
 */
using Brarovo.Solrivik.Comun.Utils;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Service.Model
{
    public partial class FacilitySlr
    {
        #region Related Articles

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("date")]
        public string Date { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("subtitle")]
        public string Subtitle { get; set; }

        [JsonProperty("intro_text")]
        public string IntroText { get; set; }

        [JsonProperty("titleRequired")]
        public string TitleRequired { get; set; }

        [JsonProperty("icon_url")]
        public string Icon { get; set; }

        [JsonProperty("comentarios")]
        public bool Comments { get; set; }

        [JsonProperty("extUrlWeb")]
        public string ExtUrlWeb { get; set; }

        [JsonProperty("extUrlMob")]
        public string ExtUrlMob { get; set; }

        [JsonProperty("resourcePrimKey")]
        public int ResourcePrimKey { get; set; }

        #region contentlist
        /// <summary>
        /// These two properties stand in for Facility's ContentList; each collects one Content key
        /// across the record, so a change to Content's keys has to be mirrored here.
        /// </summary>
        [JsonProperty("titleRev1")]
        [JsonConverter(typeof(SingleOrArrayConverter<string>))]
        public IList<string> ContentList_TitleRev1 { get; set; }

        [JsonProperty("rich_text")]
        [JsonConverter(typeof(SingleOrArrayConverter<string>))]
        public IList<string> ContentList_RichText { get; set; }

        #endregion

        /// <summary>
        /// Declared as long, as in Facility, while Id and ResourcePrimKey here are int.
        /// </summary>
        [JsonProperty("classTypeId")]
        public long ClassTypeId { get; set; }
        #endregion
    }

    
}
