/*
 * Deserializes the main landing record: id, date and title strings, plus lists of header and
 * footer blocks built from the InLanding group types.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class InLandingData
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("date")]
        public string Date { get; set; }

        /// <summary>
        /// Reads the "title_menu" key, the same key Landing uses for its title.
        /// </summary>
        [JsonProperty("title_menu")]
        public string Title { get; set; }

        [JsonProperty("titleRequired")]
        public string TitleRequired { get; set; }

        [JsonProperty("footerGroup")]
        public IList<InLandingFooter> Footers { get; set; }

        [JsonProperty("headerGroup")]
        public IList<InLandingHeader> Headers { get; set; }

    }
}
