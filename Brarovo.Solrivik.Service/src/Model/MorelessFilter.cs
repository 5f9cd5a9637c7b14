/*
 * Builds the request body for a paged moreless query. It pages the same way LandingFilter does but
 * uses long fields, a category that defaults to 0 and a tag id fixed at 0. Ordering keeps
 * OrderableFilter's defaults.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class MorelessFilter : OrderableFilter
    {
        [JsonProperty("categoryId")]
        public long CategoryId { get; set; }

        [JsonProperty("classTypeId")]
        public long ClassTypeId { get; set; }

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

        [JsonProperty("tagId")]
        public long TagId { get; set; }

        [JsonProperty("getRatingsInfo")]
        public bool GetRatingsInfo { get; set; }

        /// <summary>
        /// Constructor del filtro moreless
        /// </summary>
        public MorelessFilter(long classTypeId, int categoryId = 0)
        {
            // The int category widens into the long property.
            ClassTypeId = classTypeId;
            CategoryId = categoryId;

            // Language is lowercased, but Country is sent as returned; the group comes from the
            // general configuration section.
            Language = LocalizeService.GetLanguage().ToLower();
            Country = LocalizeService.GetCountry();
            GroupId = ConfigurationFacade.Configuration.General["groupId"].ToString();

            Start = 0;
            End = GenericUtils.GetPageSize();
            TagId = 0;

            GetRatingsInfo = true;
        }

        public void IncrementPage()
        {
            // With a page size of 20, the ranges go 0–20, then 20–40, then 40–60.
            Start = End;
            End += GenericUtils.GetPageSize();
        }

        public void ResetPaging()
        {
            // Only Start returns to 0; after two increments with a size of 20, the window becomes
            // 0–60.
            Start = 0;
        }
    }
}
