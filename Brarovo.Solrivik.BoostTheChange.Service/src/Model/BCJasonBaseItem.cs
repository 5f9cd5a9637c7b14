/*
 * Generic content item returned by GetMyActivities and GetPopularObservations, holding ids, a
 * BCField payload, tags, categories, languages and counters for observations and ideas.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class BCJasonBaseItem
    {
        [JsonProperty("contentId")]
        public string ContentId { get; set; }

        [JsonProperty("structureId")]
        public string StructureId { get; set; }

        [JsonProperty("fields")]
        public BCField Fields { get; set; }

        [JsonProperty("tags")]
        public IList<string> Tags { get; set; }

        [JsonProperty("categories")]
        public IList<BCSubcategory> Categories { get; set; }

        /// <summary>
        /// Both counters are plain ints, so a missing key deserializes as 0, not null.
        /// </summary>
        [JsonProperty("totalObservations")]
        public int TotalObservations { get; set; }

        [JsonProperty("totalIdeas")]
        public int TotalIdeas { get; set; }

        [JsonProperty("languages")]
        public IList<string> Languages { get; set; }
    }
}
