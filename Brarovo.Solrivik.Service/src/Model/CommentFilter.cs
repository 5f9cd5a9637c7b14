/*
 * Plain request filter for a window of an article's comments, with locale and group id. Unlike
 * ArticleDetailFilter, its id and bounds are int, and nothing is filled in by default.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public partial class CommentFilter
    {
        [JsonProperty("articleId")]
        public int ArticleId { get; set; }

        [JsonProperty("country")]
        public string Country { get; set; }

        [JsonProperty("endCom")]
        public int EndCom { get; set; }

        [JsonProperty("language")]
        public string Language { get; set; }

        [JsonProperty("groupId")]
        public string GroupId { get; set; }

        [JsonProperty("startCom")]
        public int StartCom { get; set; }

        

        
    }
}
