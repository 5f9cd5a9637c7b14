/*
 * JSON model for a page of a profile's feeds, with the total read from its own key.
 */
namespace Brarovo.Solrivik.InStories.Service.Model
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class ProfileImagePage
    {
        [JsonProperty("total")]
        public int Total { get; set; }

        [JsonProperty("feeds")]
        public IEnumerable<Feed> Feeds { get; set; }
    }
}
