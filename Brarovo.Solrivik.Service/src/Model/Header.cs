/*
 * Pairs a parent category with the page of article content found under its JSON "contents" key.
 */
using Newtonsoft.Json;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Service.Model
{
    public class Header
    {
        [JsonProperty("category")]
        public CategoriesFather Category { get; set; }
        
        [JsonProperty("contents")]
        public ArticleContentPage ContentPage { get; set; }
    }
}
