/*
 * Reads the JSON "summary" string into Text; a missing key leaves it null.
 */
using Brarovo.Solrivik.Service.Model;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class BCSummary
    {
        [JsonProperty("summary")]
        public string Text { get; set; }
    }
}
