/*
 * JSON model of a tag with its site id, its name and a followed flag.
 */
namespace Brarovo.Solrivik.InStories.Service.Model
{
    using Newtonsoft.Json;
    
    public class Tag
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("siteId")]
        public string SiteId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Appearances is held as a string, not as a number.
        /// </summary>
        [JsonProperty("appearances")]
        public string Appearances { get; set; }

        [JsonProperty("isFollowed")]
        public bool IsFollowed { get; set; }
    }
}
