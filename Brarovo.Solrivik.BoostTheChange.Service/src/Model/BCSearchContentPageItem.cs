/*
 * Search results page with the same shape as BCProjectPage: BCBaseElement nodes plus a PageInfo
 * holding the total count.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class BCSearchContentPageItem
    {
        [JsonProperty("pageInfo")]
        public PageInfo PageInfo { get; set; }

        [JsonProperty("nodes")]
        public IEnumerable<BCBaseElement> Content { get; set; }
    }
}
