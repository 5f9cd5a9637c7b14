/*
 * Binds a "data" array of code and name pairs. Unlike the candidate models, it has no
 * CandidateResponse base, and "codigo" maps to ItemId.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class CandidatesRegisterItem
    {
        [JsonProperty("data")]
        public IEnumerable<CandidatesRegisterDataItem> Data { get; set; }
    }

    public class CandidatesRegisterDataItem
    {
        [JsonProperty("codigo")]
        public string ItemId { get; set; }
        [JsonProperty("denominacion")]
        public string Name { get; set; }
    }
}
