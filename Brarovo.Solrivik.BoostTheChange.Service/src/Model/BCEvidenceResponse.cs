/*
 * An evidence item as the backend returns it, with its own "id", image URL and image asset id, and
 * a structured Author in place of the author string sent in BCEvidence.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class BCEvidenceResponse
    {
        [JsonProperty("id")]
        public string ContentId { get; set; }

        [JsonProperty("participationId")]
        public string ParentParticipationId { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("image")]
        public string ImageUrl { get; set; }

        [JsonProperty("imageAssetId")]
        public string ImageAssetId { get; set; }

        [JsonProperty("language")]
        public string Language { get; set; }

        [JsonProperty("author")]
        public Author Author { get; set; }
    }
}
