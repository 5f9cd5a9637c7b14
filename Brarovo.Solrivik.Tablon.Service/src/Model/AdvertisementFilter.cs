/*
 * Carries the search criteria for an advertisement listing, and its Language is filled from the
 * current language as soon as it is constructed.
 */
using Brarovo.Solrivik.Comun.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Tablon.Service.Model
{
    // Parameters for advertisement search
    public class AdvertisementFilter
    {
        [JsonProperty("language")]
        public string Language { get; set; }

        /// <summary>
        /// A plain bool is never null, so it is sent even when null values are left out, and it
        /// defaults to false.
        /// </summary>
        [JsonProperty("favorites")]
        public bool Favorites { get; set; }

        [JsonProperty("idCountry")]
        public string IdCountry { get; set; }

        [JsonProperty("keywords")]
        public string Keywords { get; set; }

        [JsonProperty("idCategory")]
        public string IdCategory { get; set; }

        [JsonProperty("fieldFilters")]
        public IEnumerable<AdvertisementFieldFilter> AdvertisementFieldFilters { get; set; }

        /// <summary>
        /// Null bounds are left out of the JSON when AdvertisementsPaging serializes with null
        /// values ignored.
        /// </summary>
        [JsonProperty("priceFrom")]
        public int? PriceFrom { get; set; }

        [JsonProperty("priceTo")]
        public int? PriceTo { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("subcategoryKey")]
        public string SubcategoryKey { get; set; }

        /// <summary>
        /// Json.NET runs this constructor before it reads the payload, so a "language" key in
        /// incoming JSON replaces the value set here.
        /// </summary>
        public AdvertisementFilter()
        {
            // The language is taken at construction time; a filter built earlier keeps that
            // language after the current language changes.
            Language = LocalizeService.GetLanguage();
        }
    }
}
