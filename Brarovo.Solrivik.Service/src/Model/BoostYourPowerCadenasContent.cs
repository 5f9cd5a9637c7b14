/*
 * Newtonsoft.Json binding types for a content listing. The page type reads the "nodes" array into
 * items that carry an id and structure id, publication data, comment and like counters with their
 * enable flags, tags, categories, author and version content. A separate type reads only a
 * "countContents" total.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Service.Model
{
    public class BoostYourPowerCadenasContent
    {
        [JsonProperty("id")]
        public string ContentId { get; set; }
        [JsonProperty("structureId")]
        public string StructureId { get; set; }
        /// <summary>
        /// Nullable, so a JSON null date deserializes to null instead of raising an error.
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
        /// <summary>
        /// Tag and category identifiers are bound apart from the Tag and Category objects, so a
        /// node can supply either form without the other.
        /// </summary>
        [JsonProperty("tagsId")]
        public List<string> TagsId { get; set; }
        [JsonProperty("tags")]
        public List<Tag> Tags { get; set; }
        [JsonProperty("categoriesId")]
        public List<string> CategoriesId { get; set; }
        [JsonProperty("categories")]
        public IEnumerable<Category> Categories { get; set; }
        [JsonProperty("author")]
        public GecoUser Author { get; set; }
        [JsonProperty("contentVersionScope")]
        public ContentGraphQL.Content Content { get; set; }
    }

    public class BoostYourPowerCadenasContentPage
    {
        [JsonProperty("nodes")]
        public IEnumerable<BoostYourPowerCadenasContent> Content { get; set; }
    }

    /// <summary>
    /// Carries only the total count, with no nodes, for responses that return just "countContents".
    /// </summary>
    public class BoostYourPowerCadenasCountContents
    {
        [JsonProperty("countContents")]
        public int CountContents { get;set; }
    }
}
