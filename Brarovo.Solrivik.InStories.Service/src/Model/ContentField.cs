/*
 * Abstract base for a deserialized content field, giving each subclass its path and name.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.InStories.Service.Model
{
	public abstract class ContentField
	{
        [JsonProperty("path")]
        public string Path { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
