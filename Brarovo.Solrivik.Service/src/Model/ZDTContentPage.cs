/*
 * Wraps the "nodes" array of a paged response as a sequence of ZDTContent items.
 */
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Utils;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class ZDTContentPage
    {
        [JsonProperty(PropertyName = "nodes")]
        public IEnumerable<ZDTContent> Content { get; set; }
    }
}
