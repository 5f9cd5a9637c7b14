/*
 * Extends ArticleSlr with the lists an article detail carries: detail images, videos, related
 * links and groups, each bound by JsonProperty to its JSON key.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Service.Model
{
    public class Article : ArticleSlr
    {

        [JsonProperty("grupo_imagen_detalle")]
        public IList<ImgDetail> GroupImageDetail { get; set; }
        [JsonProperty("video")]
        public IList<Video> VideoList { get; set; }
        [JsonProperty("Related_links")]
        public IList<ArticleLinks> ArticleLinks { get; set; }
        [JsonProperty("group")]
        public IList<GroupBody> GroupDetail { get; set; }
    }
}
