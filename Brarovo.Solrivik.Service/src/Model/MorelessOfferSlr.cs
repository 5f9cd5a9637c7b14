/*
 * One offer item as returned in the list from IMorelessService.GetOffersListAsync; each property
 * is filled from the JSON key named in its attribute, and a missing key leaves the property at its
 * default (null, 0 or false).
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class MorelessOfferSlr
    {
        [JsonProperty("date")]
        public string Date { get; set; }

        [JsonProperty("offer_link")]
        public string OfferLink { get; set; }

        /// <summary>
        /// A long, so a JSON null for this key makes Newtonsoft throw rather than yield zero.
        /// </summary>
        [JsonProperty("numero_comentarios")]
        public long NumeroComentarios { get; set; }

        [JsonProperty("haVotado")]
        public bool HaVotado { get; set; }

        [JsonProperty("more_info")]
        public string MoreInfo { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("totalScore")]
        public long TotalScore { get; set; }

        [JsonProperty("classTypeId")]
        public long ClassTypeId { get; set; }

        [JsonProperty("more_info_url")]
        public string MoreInfoUrl { get; set; }

        [JsonProperty("offer")]
        public string Offer { get; set; }

        [JsonProperty("titleRequired")]
        public string TitleRequired { get; set; }

        [JsonProperty("subtitle")]
        public string Subtitle { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("comentarios")]
        public bool Comentarios { get; set; }

        /// <summary>
        /// Stored as a long, the same type as the primKey that
        /// IArticleService.SendCommentArticleAsync takes.
        /// </summary>
        [JsonProperty("resourcePrimKey")]
        public long ResourcePrimKey { get; set; }
    }
}
