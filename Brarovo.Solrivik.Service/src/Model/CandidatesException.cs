/*
 * Binds an error body's return code and description; despite its name, it does not derive from
 * Exception.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class CandidatesException
    {
        [JsonProperty("returnCode")]
        public string ReturnCode { get; set; }
        [JsonProperty("description")]
        public string Description { get; set; }
    }
}
