/*
 * One onboarding node: its id, its content under "contentVersionScope", and a nullable PublishDate
 * that stays null when the date is absent or null.
 */
using System;

using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class BCOnBoarding
    {
        [JsonProperty("id")]
        public string ContentId { get; set; }

        [JsonProperty("publishDate")]
        public DateTime? PublishDate { get; set; }

        [JsonProperty("contentVersionScope")]
        public Content Content { get; set; }
    }
}
