/*
 * Holds one page of idea results: "nodes" fills the Content list and "pageInfo" carries the paging
 * data returned with it.
 */
using System.Collections.Generic;
using Brarovo.Solrivik.Service.Model;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class BCIdeaPage
    {
        [JsonProperty("pageInfo")]
        public PageInfo PageInfo { get; set; }

        [JsonProperty("nodes")]
        public IList<BCIdea> Content { get; set; }
    }
}
