/*
 * A participation as returned by GetParticipation and inside BCParticipationPage, linking to its
 * BCProject and carrying text, language, categories, status and a uniqueness flag.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class BCParticipation
    {
        [JsonProperty("id")]
        public string ContentId { get; set; }

        [JsonProperty("project")]
        public BCProject Project { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("language")]
        public string Language { get; set; }

        [JsonProperty("categories")]
        public List<BCSubcategory> Categories { get; set; }

        [JsonProperty("uniqueParticipation")]
        public bool UniqueParticipation { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        /// <summary>
        /// Start and end dates stay as raw strings with no parsing here, so callers must convert
        /// them before comparing.
        /// </summary>
        [JsonProperty("startDate")]
        public string StartDate { get; set; }

        [JsonProperty("endDate")]
        public string EndDate { get; set; }
    }
}
