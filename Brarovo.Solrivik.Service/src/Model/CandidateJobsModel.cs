/*
 * Binds a JSON reply whose "data" array groups jobs by area. Each CandidateJobsData holds an area
 * name and a string id, plus a nested "puestos" array of Job code and denomination pairs.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class CandidateJobs : CandidateResponse
    {
        [JsonProperty("data")]
        public IEnumerable<CandidateJobsData> Data { get; set; }
    }

    public class CandidateJobsData
    {
        [JsonProperty("area")]
        public string Area { get; set; }
        [JsonProperty("areaId")]
        public string AreaId { get; set; }
        /// <summary>
        /// A two-level structure, so reaching one Job means going through its area entry first.
        /// </summary>
        [JsonProperty("puestos")]
        public IEnumerable<Job> Jobs { get; set; }
    }

    public class Job
    {
        [JsonProperty("codigo")]
        public string Code { get; set; }
        [JsonProperty("denominacion")]
        public string Denomination { get; set; }
    }
}
