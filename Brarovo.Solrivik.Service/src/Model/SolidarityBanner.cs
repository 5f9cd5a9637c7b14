/*
 * One banner from ISolidarityService.GetBannerAsync; it keeps the "url" and "urlmobile" links as
 * separate strings, and missing keys leave strings null and numbers at zero.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class SolidarityBanner
    {
        [JsonProperty("date")]
        public string Date { get; set; }

        /// <summary>
        /// Reads "numero_comentarios", the same key Solidarity binds to NumberComents;
        /// "comentarios" is a separate boolean.
        /// </summary>
        [JsonProperty("numero_comentarios")]
        public int CommentNumber { get; set; }

        [JsonProperty("titleRequired")]
        public string TitleRequired { get; set; }

        [JsonProperty("subtitle")]
        public string Subtitle { get; set; }

        [JsonProperty("imagen")]
        public string Image { get; set; }

        [JsonProperty("urlmobile")]
        public string UrlMobile { get; set; }

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("comentarios")]
        public bool Comments { get; set; }

        [JsonProperty("resourcePrimKey")]
        public int ResourcerPrimKey { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }
    }
}
