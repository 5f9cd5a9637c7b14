/*
 * Holds one support contact string read from the JSON key "contact".
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class SupportContact
    {
        [JsonProperty("contact")]
        public string Contact { get; set; }
    }
}
