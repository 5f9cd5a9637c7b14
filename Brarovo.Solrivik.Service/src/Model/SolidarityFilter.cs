/*
 * Carries the request fields for a solidarity query. Its empty constructor leaves every field at
 * 0, false or null for the caller to fill. Only the ordering inherited from OrderableFilter,
 * priority then publishDate descending, is preset.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class SolidarityFilter : OrderableFilter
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

        public SolidarityFilter()
        {

        }
    }
}
