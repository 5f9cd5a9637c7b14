/*
 * Maps one infographic entry from JSON: id, date and title metadata, the content title, summary,
 * body and order strings, and lists of stylesheet and script entries.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class Infographic
    {

        [JsonProperty("date")]
        public string Date { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("titleRequired")]
        public string TitleRequired { get; set; }

        /// <summary>
        /// These content keys are capitalized ("ContentTitle", "Summary", "Body", "Order",
        /// "Styles", "Scripts"), while the metadata keys are lower camel case.
        /// </summary>
        [JsonProperty("ContentTitle")]
        public string Title { get; set; }

        [JsonProperty("Summary")]
        public string Sumary { get; set; }

        [JsonProperty("Body")]
        public string Body { get; set; }

        /// <summary>
        /// Order is kept as a string, not a number.
        /// </summary>
        [JsonProperty("Order")]
        public string Order { get; set; }

        [JsonProperty("Styles")]
        public IList<StyleInfographic> Styles { get; set; }

        [JsonProperty("Scripts")]
        public IList<ScriptInfographic> Scripts { get; set; }

        [JsonProperty("resourcePrimKey")]
        public long ResourcePrimKey { get; set; }

    }
}
