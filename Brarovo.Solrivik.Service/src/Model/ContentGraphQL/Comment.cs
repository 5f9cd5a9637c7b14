/*
 * Binds a comment JSON object with its text, attached tags, notified users and author, the last
 * two typed as GecoUser.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model.ContentGraphQL
{
    public class Comment
    {
        [JsonProperty(PropertyName = "value")]
        public string Value { get; set; }

        [JsonProperty(PropertyName = "tags")]
        public IEnumerable<Tag> Tags { get; set; }

        [JsonProperty(PropertyName = "notifiedUsers")]
        public IEnumerable<GecoUser> NotifiedUsers { get; set; }

        [JsonProperty(PropertyName = "author")]
        public GecoUser Author { get; set; }
    }
}
