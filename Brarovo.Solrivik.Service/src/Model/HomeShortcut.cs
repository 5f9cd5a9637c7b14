/*
 * Maps one home shortcut from JSON: its id and the nested content read from the
 * "contentVersionScope" key.
 */
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class HomeShortcut
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("contentVersionScope")]
        public ContentGraphQL.Content Content { get; set; }

    }
}
