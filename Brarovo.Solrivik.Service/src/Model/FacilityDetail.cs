/*
 * Response shape for one facility in full: id and header fields, an icon, a comments flag,
 * separate web and mobile external URLs, and nested lists of ContactInfo blocks and Content
 * sections. Unlike FacilitySlr, its content arrives as a list of objects rather than as two string
 * lists, and its icon is read from the key icon instead of icon_url.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Service.Model
{
    public partial class Facility
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("date")]
        public string Date { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("subtitle")]
        public string Subtitle { get; set; }

        [JsonProperty("intro_text")]
        public string IntroText { get; set; }

        [JsonProperty("titleRequired")]
        public string TitleRequired { get; set; }

        [JsonProperty("icon")]
        public string Icon { get; set; }

        [JsonProperty("comentarios")]
        public bool Comments { get; set; }

        [JsonProperty("extUrlWeb")]
        public string ExtUrlWeb { get; set; }

        [JsonProperty("extUrlMob")]
        public string ExtUrlMob { get; set; }

        [JsonProperty("resourcePrimKey")]
        public int ResourcePrimKey { get; set; }

        [JsonProperty("contactInfo")]
        public IList<ContactInfo> ContactInfoList { get; set; }

        [JsonProperty("content")]
        public IList<Content> ContentList { get; set; }

        [JsonProperty("classTypeId")]
        public long ClassTypeId { get; set; }
    }

    
}
