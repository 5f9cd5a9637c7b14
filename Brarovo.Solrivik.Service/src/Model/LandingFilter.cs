/*
 * Builds the request body for a paged landing query. The constructor fixes the class type,
 * category and tag, fills language, country and group from localization and the general
 * configuration, and opens the first page. Ordering keeps OrderableFilter's defaults.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class LandingFilter : OrderableFilter
    {
        [JsonProperty("categoryId")]
        public int CategoryId { get; set; }

        [JsonProperty("classTypeId")]
        public long ClassTypeId { get; set; }

        [JsonProperty("country")]
        public string Country { get; set; }

        [JsonProperty("end")]
        public int End { get; set; }

        [JsonProperty("groupId")]
        public string GroupId { get; set; }

        [JsonProperty("language")]
        public string Language { get; set; }

        [JsonProperty("start")]
        public int Start { get; set; }

        [JsonProperty("tagId")]
        public long TagId { get; set; }

        [JsonProperty("getRatingsInfo")]
        public bool GetRatingsInfo { get; set; }

        /// <summary>
        /// Constructor del filtro de landing
        /// </summary>
        public LandingFilter(long classTypeId, int categoryId, long tagId)
        {
            ClassTypeId = classTypeId;
            CategoryId = categoryId;
            TagId = tagId;

            // Language is lowercased, but Country is sent as returned.
            Language = LocalizeService.GetLanguage().ToLower();
            Country = LocalizeService.GetCountry();
            GroupId = ConfigurationFacade.Configuration.General["groupId"].ToString();

            Start = 0;
            End = GenericUtils.GetPageSize();

            GetRatingsInfo = true;
        }

        public void IncrementPage()
        {
            // Moves the window forward one page: with a page size of 20, the ranges go 0–20, then
            // 20–40, then 40–60.
            Start = End;
            End += GenericUtils.GetPageSize();
        }

        public void ResetPaging()
        {
            // Resets only Start, and End stays where paging left it. After two increments with a
            // size of 20, the window becomes 0–60.
            Start = 0;
        }
    }
}
