/*
 * JSON model of an onboarding entry with its title, description, media and linked content.
 */
namespace Brarovo.Solrivik.InStories.Service.Model
{
    using Brarovo.Solrivik.Service.Model.ContentGraphQL;
    using Newtonsoft.Json;
    using System;

    public class OnBoarding
    {
        /// <summary>
        /// The JSON key id fills ContentId, and the key current fills Content.
        /// </summary>
        [JsonProperty("id")]
        public string ContentId { get; set; }

        /// <summary>
        /// PublishDate is nullable, so a missing date stays null rather than becoming
        /// DateTime.MinValue.
        /// </summary>
        [JsonProperty("publishDate")]
        public DateTime? PublishDate { get; set; }

        [JsonProperty("current")]
        public Content Content { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }        

        [JsonProperty("fullscreen")]
        public bool FullScreen { get; set; }        

        [JsonProperty("media")]
        public string Media { get; set; }
    }
}
