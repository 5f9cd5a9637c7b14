/*
 * Maps one page of an advertisement search result: paging counters and flags, the advertisements
 * on the page, facet groups and sorting entries. Every paging field is nullable, so any field the
 * server omits stays null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.WeShare.Service.Model
{
    public class AdvertisementPage
    {
        [JsonProperty("currentPage")]
        public int? CurrentPage { get; set; }

        [JsonProperty("empty")]
        public bool? Empty { get; set; }

        [JsonProperty("firstPage")]
        public bool? FirstPage { get; set; }

        [JsonProperty("lastPage")]
        public bool? LastPage { get; set; }

        [JsonProperty("limit")]
        public int? Limit { get; set; }

        [JsonProperty("nextPage")]
        public int? NextPage { get; set; }

        [JsonProperty("numberOfPages")]
        public int? NumberOfPages { get; set; }

        [JsonProperty("previousPage")]
        public int? PreviousPage { get; set; }

        [JsonProperty("start")]
        public int? Start { get; set; }

        [JsonProperty("total")]
        public int? Total { get; set; }

        [JsonProperty("results")]
        public IEnumerable<Advertisement> Results { get; set; }

        /// <summary>
        /// The JSON key facets is read into AdvertisementsGroup items.
        /// </summary>
        [JsonProperty("facets")]
        public IEnumerable<AdvertisementsGroup> AdvertisementsGroup { get; set; }

        /// <summary>
        /// Sorting entries are kept as untyped objects, so their contents are whatever Json.NET
        /// produces for them.
        /// </summary>
        [JsonProperty("sorting")]
        public IEnumerable<object> Sorting { get; set; }
    }
}
