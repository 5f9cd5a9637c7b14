/*
 * One official response with its id, its content under "contentVersionScope" and its language
 * codes; BCOfficialResponses wraps the list found under "nodes".
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class BCOfficialResponse
    {
        [JsonProperty("id")]
        public string ContentId { get; set; }

        [JsonProperty("contentVersionScope")]
        public Content Content { get; set; }

        [JsonProperty("languages")]
        public IList<string> Languages { get; set; }
    }

    public class BCOfficialResponses
    {
        [JsonProperty("nodes")]
        public IList<BCOfficialResponse> Items { get; set; }
    }
}
