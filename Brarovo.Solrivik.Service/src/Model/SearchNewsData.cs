/*
 * Maps two search payloads: a page of ArticleContent nodes with its paging info, and a list of
 * stores in which most fields arrive as arrays.
 */
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Service.Model
{
    public class NewsSearchContent
    {
        [JsonProperty("nodes")]
        public List<ArticleContent> News { get; set; }

        [JsonProperty("pageInfo")]
        public PageInfo PageInfo { get; set; }
    }

    /// <summary>
    /// Unlike StoreData, most fields here are arrays, so each value has to be read by index; only
    /// CodigoTienda, Content and IconoCadena are single strings.
    /// </summary>
    public class StoreSearchContent
    {
        [JsonProperty("franchiseGroupName")]
        public string[] FranchiseGroupName { get; set; }
        [JsonProperty("mall")]
        public string[] Mall { get; set; }
        [JsonProperty("franchiseName")]
        public string[] FranchiseName { get; set; }
        [JsonProperty("abbreviated")]
        public string[] Abbreviated { get; set; }
        [JsonProperty("street")]
        public string[] Street { get; set; }
        [JsonProperty("codigoTienda")]
        public string CodigoTienda { get; set; }
        [JsonProperty("postalCode")]
        public string[] PostalCode { get; set; }
        [JsonProperty("content")]
        public string Content { get; set; }
        [JsonProperty("countryName")]
        public string[] CountryName { get; set; }
        [JsonProperty("seccionNino")]
        public bool[] SeccionNino { get; set; }
        [JsonProperty("storeName")]
        public string[] StoreName { get; set; }
        [JsonProperty("iconoCadena")]
        public string IconoCadena { get; set; }
        /// <summary>
        /// From here the property names differ from the JSON keys: "number" fills NumeroCalle,
        /// "locationName" fills Poblacion and "regionName" fills Region.
        /// </summary>
        [JsonProperty("number")]
        public string[] NumeroCalle { get; set; }
        [JsonProperty("locationName")]
        public string[] Poblacion { get; set; }
        [JsonProperty("regionName")]
        public string[] Region { get; set; }
        [JsonProperty("seccionCaballero")]
        public bool[] SeccionCaballero { get; set; }
        [JsonProperty("phone")]
        public string[] Phone { get; set; }
        [JsonProperty("seccionSenora")]
        public bool[] SeccionSenora { get; set; }
    }

    public class StoresSearchContent
    {
        /// <summary>
        /// Has no initializer, so it stays null when the JSON has no "stores" key.
        /// </summary>
        [JsonProperty("stores")]
        public List<StoreSearchContent> Stores { get; set; }
    }
}
