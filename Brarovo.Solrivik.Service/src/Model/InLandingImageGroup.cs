/*
 * Wraps one image string read from the "headerImage" key, used by both header and footer blocks.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class InLandingImageGroup
    {
        [JsonProperty("headerImage")]
        public string Image { get; set; }
    }
}
