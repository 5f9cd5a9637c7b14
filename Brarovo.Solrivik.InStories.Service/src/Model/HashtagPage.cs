/*
 * JSON model for a page of hashtags and their count.
 */
namespace Brarovo.Solrivik.InStories.Service.Model
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class HashtagPage
    {
        /// <summary>
        /// The JSON key countTags fills the property named Total.
        /// </summary>
        [JsonProperty("countTags")]
        public int Total { get; set; }

        [JsonProperty("tags")]
        public IEnumerable<Hashtag> Hashtags { get; set; }
    }
}
