/*
 * Binds a JSON reply whose "data" array lists code and denomination pairs, on top of the
 * CandidateResponse base.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class CandidateFranchises : CandidateResponse
    {
        [JsonProperty("data")]
        public IEnumerable<CandidateFranchisesData> Data { get; set; }
    }

    public class CandidateFranchisesData
    {
        [JsonProperty("codigo")]
        public string Code { get; set; }
        [JsonProperty("denominacion")]
        public string Denomination { get; set; }
    }
}
