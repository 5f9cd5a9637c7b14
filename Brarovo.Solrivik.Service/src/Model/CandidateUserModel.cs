/*
 * Binds a candidate user reply. CandidateUserData holds two name fields, a picture kept as a
 * string, and a list of menu entries, each made of a text and a URL.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class CandidateUser : CandidateResponse
    {
        [JsonProperty("data")]
        public CandidateUserData Data { get; set; }
    }

    public class CandidateUserData
    {
        [JsonProperty("apellido1")]
        public string Surname { get; set; }
        [JsonProperty("nombre")]
        public string Name { get; set; }
        /// <summary>
        /// Holds the raw "imgbase64" string as received; nothing here decodes it.
        /// </summary>
        [JsonProperty("imgbase64")]
        public string Imgbase64 { get; set; }
        [JsonProperty("menu")]
        public IEnumerable<CandidateMenu> Menu { get; set; }
    }

    public class CandidateMenu
    {
        [JsonProperty("texto")]
        public string Text { get; set; }
        [JsonProperty("url")]
        public string Url { get; set; }
    }
}
