/*
 * Deserialization targets for a JSON envelope: CandidatesResponse carries a CandidateData payload,
 * a CandidatesExceptionResponse error block, and a top-level code and message, with Newtonsoft
 * binding each JSON key to the property named in its JsonProperty attribute.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Service.Model
{
    public class CandidatesResponse
    {
        /// <summary>
        /// Left null when the "data" key is absent or null, so reading Surname, Name or Menu needs
        /// a null check first.
        /// </summary>
        [JsonProperty("data")]
        public CandidateData Data { get; set; }

        [JsonProperty("exception")]
        public CandidatesExceptionResponse Exception { get; set; }

        [JsonProperty("httpCode")]
        public string HttpCode { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }
    }

    public class CandidateData
    {
        [JsonProperty("apellido1")]
        public string Surname { get; set; }

        [JsonProperty("nombre")]
        public string Name { get; set; }

        [JsonProperty("imgbase64")]
        public string Imgbase64 { get; set; }

        [JsonProperty("menu")]
        public IEnumerable<CandidateMenu> Menu { get; set; }
    }

    public class CandidatesExceptionResponse
    {
        [JsonProperty("httpCode")]
        public string HttpCode { get; set; }

        [JsonProperty("returnCode")]
        public string ReturnCode { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }
    }
}
