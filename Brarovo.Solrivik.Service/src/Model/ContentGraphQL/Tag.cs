/*
 * Binds a tag with its id, the site it belongs to, its name and an appearances value kept as a
 * string, plus an isFollowed flag that reads false when absent.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model.ContentGraphQL
{
    public class Tag
    {
        [JsonProperty(PropertyName = "id")]
        public string TagId { get; set; }

        [JsonProperty(PropertyName = "siteId")]
        public string SiteId { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string TagName { get; set; }

        [JsonProperty(PropertyName = "appearances")]
        public string Appearances { get; set; }

        [JsonProperty(PropertyName = "isFollowed")]
        public bool IsFollowed { get; set; }
    }
}
