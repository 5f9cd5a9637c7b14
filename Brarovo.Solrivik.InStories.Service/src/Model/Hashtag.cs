/*
 * JSON model of a hashtag with its name, a publish count, embedded feeds and a total.
 */
namespace Brarovo.Solrivik.InStories.Service.Model
{
    using System.Collections.Generic;
    using Newtonsoft.Json;

    public class Hashtag
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// PublishCount is a long while Total is an int. The two are filled from separate JSON keys
        /// and are not kept in step by this class.
        /// </summary>
        [JsonProperty("publishCount")]
        public long PublishCount { get; set; }

        [JsonProperty("feeds")]
        public IEnumerable<Feed> Feeds { get; set; }
        
        [JsonProperty("total")]
        public int Total { get; set; }
    }
}
