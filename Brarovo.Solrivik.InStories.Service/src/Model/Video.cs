/*
 * Video media item with its URL and pixel size; IsVideo is fixed to true, so GetGallery leaves it
 * out.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.InStories.Service.Model
{
    public class Video : Media
    {
        [JsonProperty("url")]
        public string Url { get; set; }

        [JsonProperty("width")]
        public int Width { get; set; }

        [JsonProperty("height")]
        public int Height { get; set; }

      public override bool IsVideo => true;
    }
}
