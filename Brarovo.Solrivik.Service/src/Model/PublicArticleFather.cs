/*
 * Binds an article entry whose "structureFields" object deserializes into PublicArticle, alongside
 * a class type id, a title, an article id and a date kept as an unparsed string.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class PublicArticleFather
    {
        [JsonProperty("structureFields")]
        public PublicArticle Article { get; set; }
        [JsonProperty("classTypeId")]
        public long ClassTypeId { get; set; }
        [JsonProperty("title")]
        public string Title { get; set; }
        [JsonProperty("date")]
        public string Date { get; set; }
        [JsonProperty("articleId")]
        public string ArticleId { get; set; }
    }
}
