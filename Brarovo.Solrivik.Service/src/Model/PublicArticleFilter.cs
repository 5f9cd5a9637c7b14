/*
 * Builds the request body for listing public articles. Language, country, group and company come
 * from localization and the public configuration, and ordering is publishDate descending. The
 * caller sets the start and end range, category, tag and structure.
 */
using Brarovo.Solrivik.Comun.Services;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class PublicArticleFilter : OrderableFilter
    {
        [JsonProperty("companyId")]
        public string CompanyId { get; set; }

        [JsonProperty("country")]
        public string Country { get; set; }

        [JsonProperty("end")]
        public long End { get; set; }

        [JsonProperty("groupId")]
        public string GroupId { get; set; }

        [JsonProperty("language")]
        public string Language { get; set; }

        [JsonProperty("start")]
        public long Start { get; set; }

        /// <summary>
        /// Stays 0 until the caller sets it; Start and End likewise start at 0, and this filter has
        /// no paging helpers.
        /// </summary>
        [JsonProperty("categoryIds")]
        public long CategoryIds { get; set; }

        [JsonProperty("tagIds")]
        public long TagIds { get; set; }

        [JsonProperty("structureId")]
        public string StructureId { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public PublicArticleFilter()
        {
            Language = LocalizeService.GetLanguage().ToLower();
            // Country is lowercased here, unlike in PublicArticleDetailFilter.
            Country = LocalizeService.GetCountry().ToLower();
            GroupId = ConfigurationFacade.Configuration.Public["groupId"].ToString();
            CompanyId = ConfigurationFacade.Configuration.Public["companyId"].ToString();
            OrderByCol1 = "publishDate";
            // The unused second sort goes out as empty strings, not null.
            OrderByCol2 = "";
            OrderByType1 = "desc";
            OrderByType2 = "";
        }
    }
}
