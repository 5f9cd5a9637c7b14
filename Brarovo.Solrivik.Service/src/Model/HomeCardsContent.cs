/*
 * Binds a "nodes" array into a list of home cards. Each card has an id, a nullable publish date,
 * comment and like counters with their enable flags, the "iLike" flag, tags and version content.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Service.Model
{
    public class HomeCard
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Nullable, so a JSON null date deserializes to null instead of throwing.
        /// </summary>
        [JsonProperty("publishDate")]
        public DateTime? PublishDate { get; set; }

        [JsonProperty("countComments")]
        public int CountComments { get; set; }

        [JsonProperty("allowsComments")]
        public bool AllowsComments { get; set; }

        [JsonProperty("countLikes")]
        public int CountLikes { get; set; }

        [JsonProperty("allowsLikes")]
        public bool AllowsLikes { get; set; }

        [JsonProperty("iLike")]
        public bool ILike { get; set; }

        [JsonProperty("tags")]
        public IEnumerable<Tag> Tags { get; set; }

        [JsonProperty("contentVersionScope")]
        public ContentGraphQL.Content Content { get; set; }
    }

    public class HomeCardsPage
    {
        /// <summary>
        /// Declared as IList rather than IEnumerable, so callers can index cards and read their
        /// count directly.
        /// </summary>
        [JsonProperty("nodes")]
        public IList<HomeCard> Cards { get; set; }
    }
}
