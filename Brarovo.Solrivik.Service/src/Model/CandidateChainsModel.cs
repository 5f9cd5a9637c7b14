/*
 * Binds a JSON reply whose "data" array lists code and denomination pairs, on top of whatever the
 * CandidateResponse base supplies.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class CandidateChains : CandidateResponse
    {
        /// <summary>
        /// Stays null, not empty, when the "data" key is absent.
        /// </summary>
        [JsonProperty("data")]
        public IEnumerable<CandidateChainsData> Data { get; set; }
    }

    public class CandidateChainsData
    {
        [JsonProperty("codigo")]
        public string Code { get; set; }
        [JsonProperty("denominacion")]
        public string Denomination { get; set; }
    }
}
