/*
 * Holds the welcome configuration as lists of image strings, one list per carpooling or activities
 * screen. Newtonsoft.Json attributes map each property from a camelCase JSON key.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brarovo.Solrivik.WeShare.Service.Model
{
    public class Welcome
    {
        /// <summary>
        /// Each property starts as an empty List, so a new instance never yields null; JSON that
        /// omits a key leaves that empty list in place, while an explicit null in the JSON sets the
        /// property to null.
        /// </summary>
        [JsonProperty("imagesWsCarpoolingCarousel")]
        public IEnumerable<string> ImagesWsCarpoolingCarousel { get; set; } = new List<string>();
        [JsonProperty("imagesWsCarpoolingHome")]
        public IEnumerable<string> ImagesWsCarpoolingHome { get; set; } = new List<string>();
        [JsonProperty("imagesWsCarpoolingSearch")]
        public IEnumerable<string> ImagesWsCarpoolingSearch { get; set; } = new List<string>();
        /// <summary>
        /// Carpooling has separate express lists for home and search, while the carousel, publish
        /// and next-journeys lists have no express counterpart.
        /// </summary>
        [JsonProperty("imagesWsCarpoolingExpressHome")]
        public IEnumerable<string> ImagesWsCarpoolingExpressHome { get; set; } = new List<string>();
        [JsonProperty("imagesWsCarpoolingExpressSearch")]
        public IEnumerable<string> ImagesWsCarpoolingExpressSearch { get; set; } = new List<string>();
        [JsonProperty("imagesWsCarpoolingPublish")]
        public IEnumerable<string> ImagesWsCarpoolingPublish { get; set; } = new List<string>();
        [JsonProperty("imagesWsCarpoolingNextJourneys")]
        public IEnumerable<string> ImagesWsCarpoolingNextJourneys { get; set; } = new List<string>();
        /// <summary>
        /// Activities lists mirror the carpooling carousel, home, search and publish keys, add
        /// MyArea, and have no next-journeys list.
        /// </summary>
        [JsonProperty("imagesWsActivitiesCarousel")]
        public IEnumerable<string> ImagesWsActivitiesCarousel { get; set; } = new List<string>();
        [JsonProperty("imagesWsActivitiesHome")]
        public IEnumerable<string> ImagesWsActivitiesHome { get; set; } = new List<string>();
        [JsonProperty("imagesWsActivitiesSearch")]
        public IEnumerable<string> ImagesWsActivitiesSearch { get; set; } = new List<string>();
        [JsonProperty("imagesWsActivitiesPublish")]
        public IEnumerable<string> ImagesWsActivitiesPublish { get; set; } = new List<string>();
        /// <summary>
        /// Properties are typed IEnumerable, so callers can read or replace a list but cannot add
        /// to it without a cast.
        /// </summary>
        [JsonProperty("imagesWsActivitiesMyArea")]
        public IEnumerable<string> ImagesWsActivitiesMyArea { get; set; } = new List<string>();
    }
}
