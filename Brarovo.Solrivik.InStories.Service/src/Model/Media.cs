/*
 * Abstract base for an item in a media field, with an id, stored versions and an IsVideo flag that
 * each subclass fixes.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brarovo.Solrivik.InStories.Service.Model
{
    public abstract class Media
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("mediaVersions")]
        public IEnumerable<MediaVersion> MediaVersions { get; set; }

        public abstract bool IsVideo { get; }
    }
}
