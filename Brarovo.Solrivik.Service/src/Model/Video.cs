/*
 * Two string routes bound from JSON; the hyphenated "imagen-portada" key can only be mapped
 * through the attribute.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class Video
    {
        [JsonProperty("imagen-portada")]
        public string ImgRoute { get; set; }

        [JsonProperty("videoRev1")]
        public string VideoRoute { get; set; }
    }
}
