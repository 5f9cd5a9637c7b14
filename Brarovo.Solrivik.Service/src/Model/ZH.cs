/*
 * Deserialization targets shaped like the TravelIn ones: answers, comments, a content item with
 * like and comment counters, a page wrapping "nodes", and ZHHeader, which pairs a category with
 * its content page.
 */
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Service.Model
{
    public class ZHAnswer
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("parentId")]
        public string CommentParentId { get; set; }

        [JsonProperty("author")]
        public GecoUser Author { get; set; }

        [JsonProperty("value")]
        public string Text { get; set; }

        /// <summary>
        /// Nullable unlike ZHComment.Date, so a null or absent "createdAt" on an answer is kept as
        /// null, while on a comment a missing key gives DateTime.MinValue and a JSON null fails
        /// deserialization.
        /// </summary>
        [JsonProperty("createdAt")]
        public DateTime? Date { get; set; }
    }

    public class ZHComment
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("contentId")]
        public string ContentId { get; set; }

        [JsonProperty("author")]
        public GecoUser Author { get; set; }

        [JsonProperty("createdAt")]
        public DateTime Date { get; set; }

        [JsonProperty("value")]
        public string Message { get; set; }

        [JsonProperty("countAnswers")]
        public int CountAnswers { get; set; }

        /// <summary>
        /// Nested answers bind to ArticleAnswer, the type IBoardsService.GetAnswersAsync returns,
        /// not to ZHAnswer.
        /// </summary>
        [JsonProperty("answers")]
        public IEnumerable<ArticleAnswer> Answers { get; set; }
    }

    public class ZHContent
    {
        [JsonProperty("id")]
        public string ContentId { get; set; }

        [JsonProperty("structureId")]
        public string StructureId { get; set; }

        [JsonProperty("publishDate")]
        public DateTime PublishDate { get; set; }

        [JsonProperty("countComments")]
        public int CountComments { get; set; }

        [JsonProperty("allowsComments")]
        public bool AllowsComments { get; set; }

        [JsonProperty("countLikes")]
        public int CountLikes { get; set; }

        [JsonProperty("allowsLikes")]
        public bool AllowsLikes { get; set; }

        /// <summary>
        /// True when the JSON "iLike" flag is set; a missing key reads as false, the same as an
        /// explicit false.
        /// </summary>
        [JsonProperty("iLike")]
        public bool ILike { get; set; }

        [JsonProperty("tagsId")]
        public List<string> TagsId { get; set; }

        [JsonProperty("categoriesId")]
        public List<string> CategoriesId { get; set; }

        [JsonProperty("contentVersionScope")]
        public ContentGraphQL.Content Content { get; set; }
    }

    public class ZHContentPage
    {
        /// <summary>
        /// Items deserialize as ArticleContent, not ZHContent.
        /// </summary>
        [JsonProperty("nodes")]
        public IEnumerable<ArticleContent> Content { get; set; }
    }

    public class ZHHeader
    {
        [JsonProperty("category")]
        public CategoriesFather Category { get; set; }

        /// <summary>
        /// ZHHeader nests the page object, so its list is reached through ContentPage.Content and
        /// either level can be null.
        /// </summary>
        [JsonProperty("contents")]
        public ZHContentPage ContentPage { get; set; }
    }
}
