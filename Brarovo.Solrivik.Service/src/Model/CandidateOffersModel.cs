/*
 * Binds one page of a paged offer search. CandidateOffersPage wraps a single CandidateOffersData
 * object, not an array, which holds the results, the paging counters and the criteria the page was
 * built from. Each CandidateOffersResult carries ids and display names side by side for area,
 * market, city and job. Chains come as two separate lists, one of ids and one of names.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class CandidateOffersPage : CandidateResponse
    {
        [JsonProperty("data")]
        public CandidateOffersData Data { get; set; }
    }

    public class CandidateOffersData
    {
        /// <summary>
        /// A bool, so a missing "clearTable" key reads as false, the same as an explicit false.
        /// </summary>
        [JsonProperty("clearTable")]
        public bool ClearTable { get; set; }
        [JsonProperty("criterios")]
        public CandidateOffersCriteria Criteria { get; set; }
        /// <summary>
        /// Like ClearTable, this is false both when the key is missing and when it is explicitly
        /// false.
        /// </summary>
        [JsonProperty("moreObjects")]
        public bool MoreObjects { get; set; }
        /// <summary>
        /// A missing "nextOffset" key leaves this at 0, which cannot be told apart from a real
        /// offset of zero.
        /// </summary>
        [JsonProperty("nextOffset")]
        public long NextOffset { get; set; }
        [JsonProperty("results")]
        public IEnumerable<CandidateOffersResult> Results { get; set; }
        /// <summary>
        /// TotalObjects and VisibleObjects are separate counters, and nothing here ties either one
        /// to the number of items in Results.
        /// </summary>
        [JsonProperty("totalObjects")]
        public long TotalObjects { get; set; }
        [JsonProperty("visibleObjects")]
        public long VisibleObjects { get; set; }
    }

    /// <summary>
    /// Echoes the filters the page was built from. Each id list stays null, not empty, when its key
    /// is absent.
    /// </summary>
    public class CandidateOffersCriteria
    {
        [JsonProperty("areaIds")]
        public IEnumerable<string> AreaIds { get; set; }
        [JsonProperty("puestoIds")]
        public IEnumerable<string> JobIds { get; set; }
        [JsonProperty("cadenaIds")]
        public IEnumerable<string> ChainIds { get; set; }
        [JsonProperty("mercadoIds")]
        public IEnumerable<string> MarketIds { get; set; }
        [JsonProperty("ciudadIds")]
        public IEnumerable<string> CityIds { get; set; }
        [JsonProperty("offset")]
        public long Offset { get; set; }
    }

    public class CandidateOffersResult
    {
        [JsonProperty("codigo")]
        public string Code { get; set; }
        [JsonProperty("titulo")]
        public string Title { get; set; }
        [JsonProperty("url")]
        public string Url { get; set; }
        [JsonProperty("contenido")]
        public string Content { get; set; }
        [JsonProperty("requisitos")]
        public string Requirements { get; set; }
        /// <summary>
        /// ChainIds and Chains are two independent lists. Nothing here links an id to its name, so
        /// pairing them by index depends on both arriving in the same order.
        /// </summary>
        [JsonProperty("cadenaIds")]
        public IEnumerable<string> ChainIds { get; set; }
        [JsonProperty("cadenas")]
        public IEnumerable<string> Chains { get; set; }
        [JsonProperty("areaId")]
        public string AreaId { get; set; }
        [JsonProperty("area")]
        public string Area { get; set; }
        [JsonProperty("mercadoId")]
        public string MarketId { get; set; }
        [JsonProperty("mercado")]
        public string Market { get; set; }
        [JsonProperty("ciudadId")]
        public string CityId { get; set; }
        [JsonProperty("ciudad")]
        public string City { get; set; }
        [JsonProperty("puestoId")]
        public string JobId { get; set; }
        [JsonProperty("puesto")]
        public string Job { get; set; }
    }
}
