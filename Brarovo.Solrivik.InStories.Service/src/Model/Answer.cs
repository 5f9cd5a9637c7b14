/*
 * Holds one reply inside a FeedComment's Answers, read by Newtonsoft.Json with JSON keys mapped
 * onto differently named properties, such as "parentId" to CommentParentId and "value" to Text.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Brarovo.Solrivik.InStories.Service.Model
{
    public class Answer
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("parentId")]
        public string CommentParentId { get; set; }

        [JsonProperty("author")]
        public GecoUser Author { get; set; }

        [JsonProperty("value")]
        public string Text { get; set; }

        [JsonProperty("tags")]
        public IEnumerable<Tag> Tags { get; set; }

        [JsonProperty("notifiedUsers")]
        public IEnumerable<GecoUser> NotifiedUsers { get; set; }

        /// <summary>
        /// Nullable, so a missing or null "createdAt" leaves it null instead of failing.
        /// </summary>
        [JsonProperty("createdAt")]
        public DateTime? Date { get; set; }

        /// <summary>
        /// The "content" key brings back the full Feed object, not just its id.
        /// </summary>
        [JsonProperty("content")]
        public Feed Feed { get; set; }
    }
}
