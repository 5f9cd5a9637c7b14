/*
 * Binds a store search reply: a total count and a results list of stores. Each PublicStore maps
 * short JSON keys to readable names. It carries address parts as strings, long ids for chain,
 * chain group, town and market, and section fields also kept as strings.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class PublicStore
    {
        [JsonProperty("abre")]
        public string Abbreviation { get; set; }
        [JsonProperty("calle")]
        public string Adress { get; set; }
        [JsonProperty("centCom")]
        public string ComercialCenter { get; set; }
        [JsonProperty("codPost")]
        public string PostalCode { get; set; }
        /// <summary>
        /// Each id becomes 0 when its key is missing. The matching names for chain, town and market
        /// arrive as separate string fields.
        /// </summary>
        [JsonProperty("idCad")]
        public long IdChain { get; set; }
        [JsonProperty("idGrupCad")]
        public long IdGroupChain { get; set; }
        [JsonProperty("idPob")]
        public long IdTown { get; set; }
        [JsonProperty("idTi")]
        public long IdMarket { get; set; }
        [JsonProperty("nomCad")]
        public string ChainName { get; set; }
        [JsonProperty("nomPais")]
        public string CountryName { get; set; }
        [JsonProperty("nomTi")]
        public string MarketName { get; set; }
        /// <summary>
        /// Kept as a string, so numbers with letters or ranges survive intact.
        /// </summary>
        [JsonProperty("numCalle")]
        public string AddressNumber { get; set; }
        [JsonProperty("pob")]
        public string Town { get; set; }
        [JsonProperty("recic")]
        public string Recic { get; set; }
        [JsonProperty("reg")]
        public string Region { get; set; }
        /// <summary>
        /// The three section fields are strings, not bools; any flag meaning has to be read from
        /// their text.
        /// </summary>
        [JsonProperty("secCab")]
        public string ManSection { get; set; }
        [JsonProperty("secNin")]
        public string ChildSection { get; set; }
        [JsonProperty("secSen")]
        public string WomanSection { get; set; }
        [JsonProperty("st_itxloc")]
        public string StoreLocation { get; set; }
        [JsonProperty("tel")]
        public string PhoneNumber { get; set; }
    }

    public class PublicStorePage
    {
        /// <summary>
        /// Read independently of StoreList; nothing here ties Total to the number of stores in the
        /// list.
        /// </summary>
        [JsonProperty("total")]
        public int Total { get; set; }
        [JsonProperty("results")]
        public IList<PublicStore> StoreList { get; set; }
    }

}
