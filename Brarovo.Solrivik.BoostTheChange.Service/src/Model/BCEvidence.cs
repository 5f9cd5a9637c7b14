/*
 * Outgoing evidence for a participation, passed to PostEvidence and EditEvidence; unlike
 * BCEvidenceResponse, the author here is a plain string and there is no id.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class BCEvidence
    {
        /// <summary>
        /// Serialized as "participationId", the same key BCEvidenceResponse reads back.
        /// </summary>
        [JsonProperty("participationId")]
        public string ParentParticipationId { get; set; }

        [JsonProperty("language")]
        public string Language { get; set; }

        [JsonProperty("author")]
        public string Author { get; set; }

        [JsonProperty("categories")]
        public string[] Categories { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("image")]
        public string ImageUrl { get; set; }
    }
}
