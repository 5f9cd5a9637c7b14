/*
 * One page of observations: BCBaseElement nodes plus a PageInfo with the total element count.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class ObservationPageItem
    {
        [JsonProperty("pageInfo")]
        public PageInfo PageInfo { get; set; }

        [JsonProperty("nodes")]
        public IList<BCBaseElement> Items { get; set; }
    }
}
