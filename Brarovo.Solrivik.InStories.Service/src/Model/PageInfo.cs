/*
 * JSON paging state: a next-page flag and the cursor that goes with it.
 */
namespace Brarovo.Solrivik.InStories.Service.Model
{
    using Newtonsoft.Json;

    public class PageInfo
    {
        [JsonProperty("hasNextPage")]
        public bool HasNextPage { get; set; }

        [JsonProperty("nextCursor")]
        public string NextCursor { get; set; }
    }
}
