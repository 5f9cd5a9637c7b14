/*
 * Binds a post with its identifiers, publish date, comment, like and favourite flags, author,
 * tags, comments and version content. It also adds a computed FirstComment that JSON never reads
 * or writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json;

using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Service.Model
{
    public class PostContent
    {
        [JsonProperty("id")]
        public string ContentId { get; set; }
        [JsonProperty("structureId")]
        public string StructureId { get; set; }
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
        [JsonProperty("iFavourite")]
        public bool IFavourite { get; set; }
        [JsonProperty("defaultLanguage")]
        public string DefaultLanguage { get; set; }
        [JsonProperty("author")]
        public GecoUser Author { get; set; }
        [JsonProperty("tags")]
        public List<Tag> Tags { get; set; }
        [JsonProperty(PropertyName = "comments")]
        public IEnumerable<Comment> Comments { get; set; }
        /// <summary>
        /// JsonIgnore keeps this derived value out of both serialization and deserialization.
        /// </summary>
        [JsonIgnore]
        public Comment FirstComment
        {
            // Returns null when Comments is null or empty, so a post without comments raises no
            // exception. Otherwise it returns the first element in the order the response listed
            // them.
            get
            {
                if (Comments == null || !Comments.Any())
                    return null;
                return Comments.First();
            }
        }
        [JsonProperty("contentVersionScope")]
        public ContentGraphQL.Content Content { get; set; }
    }
}
