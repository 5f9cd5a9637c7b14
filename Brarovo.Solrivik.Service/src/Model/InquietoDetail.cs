/*
 * Holds the detail of one content item: publish date, like and comment counters, the "iLike" flag,
 * whether likes and comments are allowed, and the nested content from "contentVersionScope".
 */
using System;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class InquietoDetail
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Newtonsoft parses this into a DateTime; a missing key leaves DateTime.MinValue.
        /// </summary>
        [JsonProperty("publishDate")]
        public DateTime PublishDate { get; set; }

        [JsonProperty("countLikes")]
        public int CountLikes { get; set; }

        [JsonProperty("countComments")]
        public int CountComments { get; set; }

        [JsonProperty("iLike")]
        public bool IsLike { get; set; }


        [JsonProperty("allowsComments")]
        public bool IsAllowsComments { get; set; }

        [JsonProperty("allowsLikes")]
        public bool IsAllowsLikes { get; set; }

        [JsonProperty("contentVersionScope")]
        public ContentGraphQL.Content Content { get; set; }

    }
}
