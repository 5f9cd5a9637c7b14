/*
 * Wraps one script reference read from the "Script" key of an infographic.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class ScriptInfographic
    {
        [JsonProperty("Script")]
        public string File { get; set; }
    }
}
