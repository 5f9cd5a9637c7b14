/*
 * Image media item with its URL and pixel size; IsVideo is fixed to false, which GetGallery uses
 * to keep images.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.InStories.Service.Model
{
	public class Image : Media
	{
     [JsonProperty("url")]
     public string Url { get; set; }

     [JsonProperty("width")]
     public int Width { get; set; }

      [JsonProperty("height")]
     public int Height { get; set; }

      public override bool IsVideo => false;
    }
}
