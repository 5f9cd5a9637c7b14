/*
 * Carries the request fields for a solidarity banner query. Its empty constructor sets nothing, so
 * every field stays 0, false or null until the caller fills it. Only the inherited priority and
 * publishDate descending ordering is preset.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class SolidarityBannerFilter : OrderableFilter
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

        public SolidarityBannerFilter()
        {

        }
    }
}
