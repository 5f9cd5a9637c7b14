using Brarovo.Solrivik.Comun.Services;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public partial class CustomTemplateFilter
    {
        #region Dynamic Cards Filters
        
        /// <summary>
        /// Setters are private, so values are fixed at construction.
        /// </summary>
        [JsonProperty("country")]
        public string Country { get; private set; }

        [JsonProperty("language")]
        public string Language { get; private set; }
        
        //El nuevo servicio recibe el Id de Articulo que se corresponde con el parámetro code 
        //del articulo que estamos consultando
        [JsonProperty("articleId")]
        public string ArticleId { get; private set; }

        //Identificador de grupo para configurar el canal
        [JsonProperty("groupId")]
        public string GroupId { get; private set; }
       #endregion

        /// <summary>
        /// Values pass through unchanged; callers must supply casing the service expects.
        /// </summary>
        public CustomTemplateFilter(string country, string language, string articleId, string groupId)
        {
            Country = country;
            Language = language;
            ArticleId = articleId;
            GroupId = groupId;
        }

        public static CustomTemplateFilter CreateDefaultCustomTemplateFilter(string articleId)
        {
            // Country and language are not lower-cased here, unlike the data protection filter.
            return new CustomTemplateFilter(LocalizeService.GetCountry(), LocalizeService.GetLanguage(), articleId, ConfigurationFacade.Configuration.General["groupId"].ToString());
        }
    }
}
