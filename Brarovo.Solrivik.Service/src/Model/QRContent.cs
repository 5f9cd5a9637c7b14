/*
 * Maps a page of QR entries whose JSON "nodes" array holds items, each of which wraps a Content
 * under the key "current".
 */
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class QRContent
    {
        [JsonProperty("current")]
        public ContentGraphQL.Content Content { get; set; }
    }

    public class QRContentPage
    {
        [JsonProperty("nodes")]
        public IList<QRContent> QRs { get; set; }
    }
}
