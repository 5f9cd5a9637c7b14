/*
 * Sections of a fashion page. Each is an ArticleContentPage from the ContentGraphQL model, bound
 * to its own JSON key; the header section is read from the key content. FashionSummaryContent
 * wraps a single ContentGraphQL content item read from contentVersionScope.
 */
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class FashionPage
    {
        [JsonProperty("content")]
        public ArticleContentPage Header { get; set; }
    
        [JsonProperty("news")]
        public ArticleContentPage News { get; set; }
    
        [JsonProperty("hashtag")]
        public ArticleContentPage Hashtag { get; set; }
        
        [JsonProperty("icon")]
        public ArticleContentPage Icon { get; set; }
        
        [JsonProperty("didYouKnow")]
        public ArticleContentPage DidYouKnow { get; set; }
        
        [JsonProperty("tbt")]
        public ArticleContentPage TBT { get; set; }
        
        [JsonProperty("data")]
        public ArticleContentPage Data { get; set; }
        
        [JsonProperty("inspiration")]
        public ArticleContentPage Inspiration { get; set; }
        
    }

    public class FashionSummaryContent
    {
         /// <summary>
         /// The qualified ContentGraphQL.Content is required because this namespace also declares
         /// its own Content class, in ContactInfo.cs.
         /// </summary>
         [JsonProperty("contentVersionScope")]
        public ContentGraphQL.Content Content { get; set; }

        

    }


}
