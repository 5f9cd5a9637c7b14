/*
 * Result of the project queries: the BCBaseElement nodes of one page and a PageInfo with the total
 * element count.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class BCProjectPage
    {
        [JsonProperty("pageInfo")]
        public PageInfo PageInfo { get; set; }

        [JsonProperty("nodes")]
        public IEnumerable<BCBaseElement> Content { get; set; }
    }
}
