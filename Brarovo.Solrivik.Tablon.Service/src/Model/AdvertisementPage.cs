/*
 * Receives one page of advertisement search results along with the paging counters, facet groups
 * and sort data the server reports for it.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Tablon.Service.Model
{
    /// <summary>
    /// Every numeric and flag member is nullable, so keys missing from the response stay null.
    /// </summary>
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

        /// <summary>
        /// The advertisements of this page; it may be null when the response has no "results" key.
        /// </summary>
        [JsonProperty("results")]
        public IEnumerable<Advertisement> Results { get; set; }

        /// <summary>
        /// Facets arrive under "facets" and deserialize as AdvertisementsGroup items, each pairing
        /// a count with a category.
        /// </summary>
        [JsonProperty("facets")]
        public IEnumerable<AdvertisementsGroup> AdvertisementsGroup { get; set; }

        /// <summary>
        /// Sort entries are kept untyped, unlike the AdvertisementSorting used in requests.
        /// </summary>
        [JsonProperty("sorting")]
        public IEnumerable<object> Sorting { get; set; }
    }

}
