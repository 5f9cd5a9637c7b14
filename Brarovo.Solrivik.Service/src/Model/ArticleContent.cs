/*
 * Holds one article or post node as Json.NET reads it: ids, publish and create dates, comment and
 * like counts with the flags that allow them, the current user's like and favourite flags, tags,
 * categories and the content body from "contentVersionScope".
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Service.Model
{
    public class ArticleContent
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

        /// <summary>
        /// Tag ids and full Tag objects come from separate JSON keys; nothing here keeps the two
        /// lists in step.
        /// </summary>
        [JsonProperty("tagsId")]
        public List<string> TagsId { get; set; }

        [JsonProperty("tags")]
        public List<Tag> Tags { get; set; }

        [JsonProperty("categoriesId")]
        public List<string> CategoriesId { get; set; }

        /// <summary>
        /// Not nullable, unlike PublishDate, so if the key is absent the property keeps
        /// default(DateTime).
        /// </summary>
        [JsonProperty("createDate")]
        public DateTime CreateDate { get; set; }

        [JsonProperty("categories")]
        public IEnumerable<Category> Categories { get; set; }

        [JsonProperty("contentVersionScope")]
        public ContentGraphQL.Content Content { get; set; }
    }
}
