/*
 * One page of feed results: paging state from "pageInfo" and the posts from the "nodes" array.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brarovo.Solrivik.InStories.Service.Model
{
    public class FeedPage
	{
        [JsonProperty("pageInfo")]
        public PageInfo PageInfo { get; set; }

        [JsonProperty("nodes")]
        public IEnumerable<Feed> Feeds { get; set; }
    }
}
