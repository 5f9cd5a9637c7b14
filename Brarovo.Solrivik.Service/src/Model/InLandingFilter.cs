/*
 * Plain request filter for one article by id, with country, language and group id. No constructor
 * sets defaults, so callers fill every field.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Brarovo.Solrivik.Service.Model
{
    public class InLandingFilter
    {
        [JsonProperty("articleId")]
        public long ArticleId { get; set; }

        [JsonProperty("country")]
        public string Country { get; set; }

        [JsonProperty("groupId")]
        public string GroupId { get; set; }

        [JsonProperty("language")]
        public string Language { get; set; }


    }
}
