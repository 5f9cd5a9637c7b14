/*
 * Reads project and observation counts from JSON; both are nullable, so a missing or null key
 * stays null rather than 0.
 */
using Brarovo.Solrivik.Service.Model;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class BCStructureCountContent
    {
        [JsonProperty("projectContents")]
        public int? ProjectCount { get; set; }


        [JsonProperty("observationContents")]
        public int? ObservationCount { get; set; }
    }
}
