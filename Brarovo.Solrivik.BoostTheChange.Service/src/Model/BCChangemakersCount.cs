/*
 * Reads the JSON "totalDistinctChangemakers" number into ChangemakersCount; a missing key leaves
 * 0.
 */
using Brarovo.Solrivik.Service.Model;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class BCChangemakersCount
    {
        [JsonProperty("totalDistinctChangemakers")]
        public int ChangemakersCount { get; set; }
    }
}
