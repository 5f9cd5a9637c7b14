/*
 * One post as returned by the publish and edit mutations and the feed page: its author, like state
 * and counts, dates, language, tags, notified users, nested comments and current version.
 * Content's getters read that current version.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
namespace Brarovo.Solrivik.InStories.Service.Model
{
    public class Feed
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("author")]
        public GecoUser Author { get; set; }

        [JsonProperty("iLike")]
        public bool IsLike { get; set; }

        /// <summary>
        /// Counts come from "countLikes" and "countComments" as sent; nothing here recomputes them
        /// from FeedComments.
        /// </summary>
        [JsonProperty("countLikes")]
        public int Likes { get; set; }

        [JsonProperty("countComments")]
        public int Comments { get; set; }

        [JsonProperty("publishDate")]
        public DateTime? PublishDate { get; set; }

        [JsonProperty("createDate")]
        public DateTime? CreateDate { get; set; }

        [JsonProperty("defaultLanguage")]
        public string DefaultLanguage { get; set; }

        [JsonProperty("tags")]
        public IEnumerable<Tag> Tags { get; set; }

        [JsonProperty("notifiedUsers")]
        public IEnumerable<GecoUser> NotifiedUsers { get; set; }

        /// <summary>
        /// Bound to the "current" key, the version whose fields Content inspects.
        /// </summary>
        [JsonProperty("current")]
        public Content Content { get; set; }

        [JsonProperty("comments")]
        public IEnumerable<FeedComment> FeedComments { get; set; }

    }
}
