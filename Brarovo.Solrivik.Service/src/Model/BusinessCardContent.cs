/*
 * Binds a "nodes" array whose entries hold their content under the "current" key, not
 * "contentVersionScope" as the other content models do.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Service.Model
{
    public class BusinessCardContent
    {
        [JsonProperty("current")]
        public ContentGraphQL.Content Content { get; set; }
    }

    public class BusinessCardContentPage
    {
        [JsonProperty("nodes")]
        public IList<BusinessCardContent> QRs { get; set; }
    }
}
