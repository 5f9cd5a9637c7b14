/*
 * Binds one content item with its structure id, publish date, comment and like counters, tags,
 * categories and author, plus the content body read from "contentVersionScope".
 */
using System;
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class ZCHContent
    {
        [JsonProperty(PropertyName = "id")]
        public string ContentId { get; set; }

        [JsonProperty(PropertyName ="structureId")]
        public string StructureId { get; set; }

        [JsonProperty(PropertyName = "publishDate")]
        public DateTime? PublishDate { get; set; }

        /// <summary>
        /// Counters read 0, and the allow flags and ILike read false, whenever their keys are
        /// absent.
        /// </summary>
        [JsonProperty(PropertyName = "countComments")]
        public int CountComments { get; set; }

        [JsonProperty(PropertyName = "allowsComments")]
        public bool AllowsComments { get; set; }

        [JsonProperty(PropertyName = "countLikes")]
        public int CountLikes { get; set; }

        [JsonProperty(PropertyName = "allowsLikes")]
        public bool AllowsLikes { get; set; }

        [JsonProperty(PropertyName = "iLike")]
        public bool ILike { get; set; }

        /// <summary>
        /// Tags and categories each arrive both as id lists and as full objects, and the two are
        /// bound independently with nothing here keeping them in step.
        /// </summary>
        [JsonProperty(PropertyName = "tagsId")]
        public List<string> TagsId { get; set; }

        [JsonProperty(PropertyName = "tags")]
        public List<Tag> Tags { get; set; }

        [JsonProperty(PropertyName = "categoriesId")]
        public List<string> CategoriesId { get; set; }

        [JsonProperty(PropertyName = "categories")]
        public IEnumerable<Category> Categories { get; set; }

        [JsonProperty(PropertyName = "author")]
        public GecoUser Author { get; set; }

        /// <summary>
        /// Qualified as ContentGraphQL.Content to name the model type from that namespace.
        /// </summary>
        [JsonProperty(PropertyName = "contentVersionScope")]
        public ContentGraphQL.Content Content { get; set; }
    }
}
