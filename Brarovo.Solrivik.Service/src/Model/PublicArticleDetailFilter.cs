/*
 * Builds the request body for fetching one public article. It reads group and company from the
 * public configuration section rather than the general one, and its sort differs from the
 * OrderableFilter defaults.
 */
using Brarovo.Solrivik.Comun.Services;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class PublicArticleDetailFilter : OrderableFilter
    {
        [JsonProperty("articleId")]
        public long ArticleId { get; set; }

        [JsonProperty("country")]
        public string Country { get; set; }

        [JsonProperty("groupId")]
        public string GroupId { get; set; }

        [JsonProperty("language")]
        public string Language { get; set; }

        [JsonProperty("companyId")]
        public string CompanyId { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>  
        public PublicArticleDetailFilter()
        {

        }

        /// <summary>
        /// Constructor
        /// </summary>
        public PublicArticleDetailFilter(long articleId)
        {
            // The parameterless constructor leaves these fields null and ArticleId at 0, keeping
            // only the base priority and publishDate ordering.
            ArticleId = articleId;
            // Language is lowercased, but Country is sent as returned.
            Language = LocalizeService.GetLanguage().ToLower();
            Country = LocalizeService.GetCountry();
            GroupId = ConfigurationFacade.Configuration.Public["groupId"].ToString();
            CompanyId = ConfigurationFacade.Configuration.Public["companyId"].ToString();
            // Sorts by publishDate descending only; the second column and its direction go out as
            // empty strings, not null.
            OrderByCol1 = "publishDate";
            OrderByCol2 = "";
            OrderByType1 = "desc";
            OrderByType2 = "";
        }
    }
}
