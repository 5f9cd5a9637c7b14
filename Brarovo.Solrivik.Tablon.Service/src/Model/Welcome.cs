/*
 * Maps welcome content: a translatable text and separate image lists for regular and mobile
 * display.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Tablon.Service.Model
{
    public class Welcome
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("text")]
        public TranslatedText Text { get; set; }

        /// <summary>
        /// Image entries are plain strings, one list for each display.
        /// </summary>
        [JsonProperty("images")]
        public IEnumerable<string> Images { get; set; }

        [JsonProperty("imagesMobile")]
        public IEnumerable<string> ImagesMobile { get; set; }

        /// <summary>
        /// Each removed/data pair is a single string per display, not a list like the image fields.
        /// </summary>
        [JsonProperty("imagesRemoved")]
        public string ImagesRemoved { get; set; }

        [JsonProperty("imagesData")]
        public string ImagesData { get; set; }

        [JsonProperty("imagesMobileRemoved")]
        public string ImagesMobileRemoved { get; set; }

        [JsonProperty("imagesMobileData")]
        public string ImagesMobileData { get; set; }
    }
}
