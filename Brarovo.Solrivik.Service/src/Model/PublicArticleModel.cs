/*
 * Binds two shapes of news content. NewsPage lists PublicArticle nodes, and each PublicArticle
 * derives its title, text and three image URLs from its "contentVersionScope" content fields
 * whenever that object is assigned. PublicArticleDetail instead reads a flat "structureFields"
 * object. It exposes the same kinds of values through read-only pass-through properties.
 */
using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class NewsPage
    {
        [JsonProperty("nodes")]
        public IEnumerable<PublicArticle> Content { get; set; }
    }

    public class PublicArticle
    {
        /// <summary>
        /// Backing field, so the Content setter can compare the incoming value with the current one
        /// before rebuilding the derived properties.
        /// </summary>
        private ContentGraphQL.Content content;

        [JsonProperty("id")]
        public string ArticleId { get; set; }
        [JsonProperty("publishDate")]
        public System.DateTime Date { get; set; }
        [JsonProperty("contentVersionScope")]
        public ContentGraphQL.Content Content
        {
            get => content;
            set
            {
                // Assigning a value equal to the current one leaves the five derived properties
                // untouched.
                if (content != value)
                {
                    content = value;
                    // Takes the first field whose Path matches, then the first entry of its Value
                    // list; with two "news-title" fields, the first wins. A missing path, an empty
                    // list or any null link yields null, so assigning null content clears all five
                    // properties.
                    Title = this.content?.ContentFields?.FirstOrDefault(x=>x.Path == "news-title")?.Value?.FirstOrDefault();
                    Description = this.content?.ContentFields?.FirstOrDefault(x=>x.Path == "text")?.Value?.FirstOrDefault();
                    // Image fields read the Url of the first Media item instead of Value.
                    // "highlight_image" feeds Image, "main_image" feeds ImageDetail and
                    // "home_image" feeds ImageMobile.
                    Image = this.content?.ContentFields?.FirstOrDefault(x=>x.Path == "highlight_image")?.Media?.FirstOrDefault()?.Url;
                    ImageDetail = this.content?.ContentFields?.FirstOrDefault(x=>x.Path == "main_image")?.Media?.FirstOrDefault()?.Url;
                    ImageMobile = this.content?.ContentFields?.FirstOrDefault(x => x.Path == "home_image")?.Media?.FirstOrDefault()?.Url;
                }
            }
        }

        /// <summary>
        /// The derived properties are skipped when reading and writing JSON, so serializing emits
        /// only id, date and content. Because they also have public setters, any value set directly
        /// is overwritten by the next Content assignment that changes the value.
        /// </summary>
        [JsonIgnore]
        public string Title { get; set; }
        [JsonIgnore]
        public string Description { get; set; }
        [JsonIgnore]
        public string Image { get; set; }
        [JsonIgnore]
        public string ImageDetail { get; set; }
        [JsonIgnore]
        public string ImageMobile { get; set; }
    }


    public class PublicArticleDetail
    {
        [JsonProperty("articleId")]
        public string ArticleId { get; set; }
        [JsonProperty("date")]
        public string Date { get; set; }
        [JsonProperty("structureFields")]
        public StructureFields StructureFields { get; set; }
        /// <summary>
        /// Reading any of these requires StructureFields to be set. The two image getters also
        /// tolerate a missing image object and return null in that case.
        /// </summary>
        public string Title => this.StructureFields.Title;
        public string Description => this.StructureFields.Description;
        public string Image => this.StructureFields.Image?.Url;
        public string ImageDetail => this.StructureFields.ImageDetail?.Url;
    }

    public class StructureFields
    {
        [JsonProperty("news-title")]
        public string Title { get; set; }
        [JsonProperty("text")]
        public string Description { get; set; }
        /// <summary>
        /// Each image arrives as a nested object whose inner key repeats the outer one, e.g.
        /// "image": { "image": "..." }. This is why two one-property wrapper types exist.
        /// </summary>
        [JsonProperty("image_detail")]
        public PublicImageDetailtructureFields ImageDetail { get; set; }
        [JsonProperty("image")]
        public PublicImageStructureFields Image { get; set; }
    }

    public class PublicImageStructureFields
    {
        [JsonProperty("image")]
        public string Url { get; set; }
    }

    public class PublicImageDetailtructureFields
    {
        [JsonProperty("image_detail")]
        public string Url { get; set; }
    }
}
