/*
 * Request filter for article listings, serialized with Newtonsoft and extending OrderableFilter.
 * The constructor lowercases the current language and country from LocalizeService, reads the
 * group id from the General configuration section and switches ratings info on, so every instance
 * starts with those values. CreateCarouselHomeFilter builds on that with a window from 0 to 5,
 * category 0, and class type and tag ids read from the Home configuration section.
 */
using Brarovo.Solrivik.Comun.Services;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public partial class ArticleFilter : OrderableFilter
    {
        [JsonProperty("categoryId")]
        public long CategoryId { get; set; }

        [JsonProperty("classTypeId")]
        public string ClassTypeId { get; set; }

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
        public string TagId { get; set; }

        [JsonProperty("getRatingsInfo")]
        public bool GetRatingsInfo { get; set; }

        public ArticleFilter()
        {
            Language = LocalizeService.GetLanguage().ToLower();
            Country = LocalizeService.GetCountry().ToLower();
            GroupId = ConfigurationFacade.Configuration.General["groupId"].ToString();
            GetRatingsInfo = true;
        }

        public static ArticleFilter CreateCarouselHomeFilter()
        {
            // The object initializer runs after the parameterless constructor, so Language,
            // Country, GroupId and GetRatingsInfo keep the values it set.
            return new ArticleFilter
            {
                ClassTypeId = ConfigurationFacade.Configuration.Home["carouselCorporateNewsClassTypeId"].ToString(),
                CategoryId = 0,
                End = 5,
                Start = 0,
                TagId = ConfigurationFacade.Configuration.Home["carouselGlobalNewsTagId"].ToString()
            };
        }

        

    }
}
