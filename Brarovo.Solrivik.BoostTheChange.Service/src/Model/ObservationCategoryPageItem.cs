/*
 * List of ObservationCategory nodes read from "nodes", with no paging info.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class ObservationCategoryPageItem
    {
        [JsonProperty("nodes")]
        public IList<ObservationCategory> Items { get; set; }
    }
}
