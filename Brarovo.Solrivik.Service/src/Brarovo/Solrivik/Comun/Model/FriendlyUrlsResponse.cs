/*
 * Response shape for the friendly URL query: the JSON id, plus the content found under "current".
 */
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Comun.Model
{
    public class FriendlyUrlsResponse
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("current")]
        public Content Content { get; set; }
    }
}
