/*
 * Wraps the JSON "nodes" array of one content page as a sequence of ArticleContent.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class ArticleContentPage
    {
        [JsonProperty("nodes")]
        public IEnumerable<ArticleContent> Content { get; set; }
    }
}
