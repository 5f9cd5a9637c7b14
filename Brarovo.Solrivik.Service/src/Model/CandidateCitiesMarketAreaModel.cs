/*
 * Binds a JSON reply whose "data" array lists code and denomination pairs. It has the same shape
 * as the chains model but is kept as a separate type.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class CandidateCitiesMarketArea : CandidateResponse
    {
        [JsonProperty("data")]
        public IEnumerable<CandidateCitiesMarketAreaData> Data { get; set; } 
    }

    public class CandidateCitiesMarketAreaData
    {
        [JsonProperty("codigo")]
        public string Code { get; set; }
        [JsonProperty("denominacion")]
        public string Denomination { get; set; }
    }
}
