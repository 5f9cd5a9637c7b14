/*
 * JSON model of a like on content, with its author and the liked item.
 */
namespace Brarovo.Solrivik.InStories.Service.Model
{
    using System;
    using Newtonsoft.Json;

    public class Like
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("userId")]
        public string UserId { get; set; }

        [JsonProperty("contentId")]
        public string ContentId { get; set; }

        [JsonProperty("author")]
        public GecoUser Author { get; set; }

        [JsonProperty("createdAt")]
        public DateTime CreatedAt { get; set; }

        /// <summary>
        /// The JSON key content fills the property named Feed.
        /// </summary>
        [JsonProperty("content")]
        public Feed Feed { get; set; }
    }
}
