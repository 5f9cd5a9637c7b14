/*
 * One page of evidence results from GetEvidences or GetMyEvidences: the items under "evidences"
 * plus the overall total under "totalEvidences".
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class BCEvidencePage
    {
        [JsonProperty("evidences")]
        public List<BCEvidenceResponse> EvidenceItems { get; set; }

        [JsonProperty("totalEvidences")]
        public int TotalEvidences { get; set; }
    }
}
