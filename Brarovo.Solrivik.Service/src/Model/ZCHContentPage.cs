/*
 * Wraps the "nodes" array of a paged response as a sequence of ZCHContent items.
 */
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Utils;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class ZCHContentPage
    {
        [JsonProperty(PropertyName = "nodes")]
        public IEnumerable<ZCHContent> Content { get; set; }
    }
}
