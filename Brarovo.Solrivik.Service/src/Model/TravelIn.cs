/*
 * Deserialization targets for comments, answers, content and place ratings. Each page type holds
 * only the items found under a "nodes" key, TravelInContent and TravelInPlaceContent carry
 * counters and flags beside the published Content, and TravelInRatingPlace links one rating value
 * to the place it rates. Keys missing from the JSON leave properties at their defaults.
 */
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Service.Model
{
    public class TravelInAnswer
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
        /// Nullable, so an absent or null "createdAt" stays null; TravelInComment.Date is not
        /// nullable, gets DateTime.MinValue when the key is missing and fails on a JSON null.
        /// </summary>
        [JsonProperty("createdAt")]
        public DateTime? Date { get; set; }
    }

    public class TravelInCityPage
    {
        /// <summary>
        /// Items deserialize as ArticleContent rather than TravelInContent, unlike
        /// TravelInContentPage.
        /// </summary>
        [JsonProperty("nodes")]
        public IEnumerable<ArticleContent> Content { get; set; }
    }

    public class TravelInComment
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

        /// <summary>
        /// Read separately from Answers; nothing here ties this count to how many answers the list
        /// holds, and Answers stays null when its key is absent.
        /// </summary>
        [JsonProperty("countAnswers")]
        public int CountAnswers { get; set; }

        [JsonProperty("answers")]
        public IEnumerable<ArticleAnswer> Answers { get; set; }
    }

    public class TravelInContent
    {
        [JsonProperty("id")]
        public string ContentId { get; set; }

        [JsonProperty("publishDate")]
        public DateTime PublishDate { get; set; }

        [JsonProperty("categoriesId")]
        public List<string> CategoriesCityId { get; set; }

        [JsonProperty("countLikes")]
        public int CountLikes { get; set; }

        [JsonProperty("countComments")]
        public int CountComments { get; set; }

        [JsonProperty("iLike")]
        public bool IsLike { get; set; }

        [JsonProperty("allowsComments")]
        public bool AllowsComments { get; set; }

        [JsonProperty("allowsLikes")]
        public bool IsAllowsLikes { get; set; }

        [JsonProperty("structureId")]
        public string StructureId { get; set; }

        /// <summary>
        /// The content body sits under the "contentVersionScope" key, while counters and flags stay
        /// on this wrapper.
        /// </summary>
        [JsonProperty("contentVersionScope")]
        public ContentGraphQL.Content Content { get; set; }
    }

    public class TravelInContentPage
    {
        [JsonProperty("nodes")]
        public IEnumerable<TravelInContent> Content { get; set; }
    }

    public class TravelInPlaceContent
    {
        [JsonProperty("id")]
        public string ContentId { get; set; }

        [JsonProperty("publishDate")]
        public DateTime PublishDate { get; set; }

        [JsonProperty("countComments")]
        public int CountComments { get; set; }

        [JsonProperty("allowsComments")]
        public bool AllowsComments { get; set; }

        /// <summary>
        /// Nullable, so a JSON null stays distinct from a rating of 0.
        /// </summary>
        [JsonProperty("iRating")]
        public int? UserRating { get; set; }

        [JsonProperty("averageRating")]
        public float AverageRating { get; set; }

        [JsonProperty("countUserRatings")]
        public int CountUserRatings { get; set; }

        [JsonProperty("categoriesId")]
        public List<string> CategoriesId { get; set; }

        [JsonProperty("contentVersionScope")]
        public ContentGraphQL.Content Content { get; set; }
    }

    public class TravelInPlacePage
    {
        [JsonProperty("nodes")]
        public IEnumerable<TravelInPlaceContent> TravelInPlaces { get; set; }
    }

    public class TravelInRatingPlace
    {
        [JsonProperty("id")]
        public string RatingId { get; set; }

        [JsonProperty("value")]
        public int Value { get; set; }

        /// <summary>
        /// The rating links back to the rated place as a full TravelInPlaceContent, so the nested
        /// place data deserializes with it.
        /// </summary>
        [JsonProperty("content")]
        public TravelInPlaceContent TravelInPlaceContent { get; set; }
    }
}
