/*
 * Request filter for an infographic article whose properties have private setters, so they are set
 * only through the constructor. CreateDefaultInfographicFilter takes country and language from
 * LocalizeService as returned, without lowercasing, and the group id from the General
 * configuration section. A caller then supplies only the article id, as a string.
 */
using Brarovo.Solrivik.Comun.Services;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public partial class InfographicFilter
    {
        [JsonProperty("country")]
        public string Country { get; private set; }

        [JsonProperty("language")]
        public string Language { get; private set; }

        [JsonProperty("articleId")]
        public string ArticleId { get; private set; }

        [JsonProperty("groupId")]
        public string GroupId { get; private set; }

        public InfographicFilter(string country, string language, string articleId, string groupId)
        {
            Country = country;
            Language = language;
            ArticleId = articleId;
            GroupId = groupId;
        }

        public static InfographicFilter CreateDefaultInfographicFilter(string articleId)
        {
            return new InfographicFilter(LocalizeService.GetCountry(), LocalizeService.GetLanguage(), articleId, ConfigurationFacade.Configuration.General["groupId"].ToString());
        }
    }
}
