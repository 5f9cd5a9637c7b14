/*
 * Maps a page record with id, name, path and page type. Unlike content items, its version data
 * comes from "pageVersionScope" and is typed as PageContent.
 */
using Newtonsoft.Json;

using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Service.Model
{
    public class InetPageContent
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("path")]
        public string Path { get; set; }
        [JsonProperty("pageType")]
        public string PageType { get; set; }


        [JsonProperty("pageVersionScope")]
        public PageContent Content { get; set; }
    }
}
