/*
 * Wraps one stylesheet reference read from the "css" key of an infographic.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class StyleInfographic
    {
        [JsonProperty("css")]
        public string File { get; set; }
    }
}
