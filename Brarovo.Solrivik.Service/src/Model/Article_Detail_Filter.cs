/*
 * Request filters for an article's detail and for its comments. ArticleCommentsFilter pages
 * comments with a cursor: the full constructor and ResetPagination put the cursor at "*", the
 * start value in Solr-style cursor paging, and IncrementPage swaps in whatever mark the caller
 * supplies next. A caller therefore builds one instance, sends it, and advances it one mark at a
 * time. ArticleDetailFilter carries the article id, locale and group id, with its comment window
 * preset to 0 and 1.
 */
using Brarovo.Solrivik.Comun.Services;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public partial class ArticleCommentsFilter
    {
        [JsonProperty("cursorMark")]
        public string CursorMark { get; set; }

        [JsonProperty("numElementos")]
        public int NumElementos { get; set; }
       
        [JsonProperty("numElementosRespuesta")]
        public int NumElementosRespuesta { get; set; }
      
       
        #region Related Articles

        [JsonProperty("groupId")]
        public string GroupId { get; set; }

        //Es el Id de relación del Doc Com
        [JsonProperty("resourcePrimKey")]
        public long ResourcePrimKey { get; set; }

        [JsonProperty("messageId")]
        public string MessageId { get; set; }
        #endregion


        /// <summary>
        /// Leaves every property at its default: null strings and zero counts.
        /// </summary>
        public ArticleCommentsFilter()
        {
        }

        public ArticleCommentsFilter(long resourcePrimKey, string messageId, string cursorMark,int numElements,int numAnswers)
        {
            GroupId = ConfigurationFacade.Configuration.General["groupId"].ToString();
            ResourcePrimKey = resourcePrimKey;
            MessageId = messageId;
            // A null, empty or whitespace cursor becomes "*"; for example "  " yields "*", while
            // any other value is kept exactly as given.
            CursorMark = string.IsNullOrWhiteSpace(cursorMark) ? "*" : cursorMark;
            NumElementos = numElements;
            NumElementosRespuesta = numAnswers;
        }

        /// <summary>
        /// Goes back to the first page and replaces both page sizes; GroupId, ResourcePrimKey and
        /// MessageId keep their values.
        /// </summary>
        public void ResetPagination(int numElements, int numAnswers)
        {
            CursorMark = "*";
            NumElementos = numElements;
            NumElementosRespuesta = numAnswers;

        }

        /// <summary>
        /// Only the cursor changes and the page sizes stay as they were; there is no blank check
        /// here, so a null mark is stored as null.
        /// </summary>
        public void IncrementPage(string cursorMark)
        {
            CursorMark = cursorMark;
        }




    }

    public partial class ArticleDetailFilter
    {
        [JsonProperty("articleId")]
        public long ArticleId { get; set; }

        [JsonProperty("country")]
        public string Country { get; set; }

        [JsonProperty("groupId")]
        public string GroupId { get; set; }

        [JsonProperty("language")]
        public string Language { get; set; }

        [JsonProperty("startCom")]
        public long StartCom { get; set; }
        [JsonProperty("endCom")]
        public long EndCom { get; set; }

        public ArticleDetailFilter()
        {
        }

        public ArticleDetailFilter(long articleId)
        {
            ArticleId = articleId;
            Language = LocalizeService.GetLanguage().ToLower();
            // Language is lowercased but Country is passed on as LocalizeService returns it.
            Country = LocalizeService.GetCountry();
            GroupId = ConfigurationFacade.Configuration.General["groupId"].ToString();
            StartCom = 0;
            EndCom = 1;
        }
    }
}
