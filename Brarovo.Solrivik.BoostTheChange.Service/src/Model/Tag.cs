/*
 * A tag with its site id, name, follow flag and usage counts; Appearances, ObservationsCount and
 * IdeasCount arrive as strings, so callers must parse them before doing arithmetic.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class Tag
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("siteId")]
        public string SiteId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("appearances")]
        public string Appearances { get; set; }

        [JsonProperty("isFollowed")]
        public bool IsFollowed { get; set; }

        [JsonProperty("observationsCount")]
        public string ObservationsCount { get; set; }

        [JsonProperty("ideasCount")]
        public string IdeasCount { get; set; }
    }
}
