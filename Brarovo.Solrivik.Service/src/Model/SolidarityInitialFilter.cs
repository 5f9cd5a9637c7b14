/*
 * Holds the article id, country, group and language for an initial solidarity request. It has no
 * sort fields, and its constructor sets nothing.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class SolidarityInitialFilter
    {
        [JsonProperty("articleId")]
        public int ArticleId { get; set; }

        [JsonProperty("country")]
        public string Country { get; set; }

        [JsonProperty("groupId")]
        public string GroupId { get; set; }

        [JsonProperty("language")]
        public string Language { get; set; }

        public SolidarityInitialFilter()
        {

        }
    }
}
