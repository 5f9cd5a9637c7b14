/*
 * One comment on a post, with its author, text, tags, notified users, optional date, the owning
 * Feed and its replies as Answer objects.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Brarovo.Solrivik.InStories.Service.Model
{
    public class FeedComment
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("contentId")]
        public string ContentId { get; set; }

        [JsonProperty("author")]
        public GecoUser Author { get; set; }

        [JsonProperty("createdAt")]
        public DateTime? Date { get; set; }

        [JsonProperty("value")]
        public string Message { get; set; }

        [JsonProperty("tags")]
        public IEnumerable<Tag> Tags { get; set; }

        [JsonProperty("notifiedUsers")]
        public IEnumerable<GecoUser> NotifiedUsers { get; set; }

        [JsonProperty("content")]
        public Feed Feed { get; set; }

        /// <summary>
        /// Taken from "countAnswers" as sent, not computed from the Answers list.
        /// </summary>
        [JsonProperty("countAnswers")]
        public int CountAnswers { get; set; }

        [JsonProperty("answers")]
        public IEnumerable<Answer> Answers { get; set; }
    }
}
