/*
 * JSON model of a published item's id and publish date, with the date kept as a string.
 */
namespace Brarovo.Solrivik.InStories.Service.Model
{
    using Newtonsoft.Json;

    public class Publish
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("publishDate")]
        public string PublishDate { get; set; }
    }
}
