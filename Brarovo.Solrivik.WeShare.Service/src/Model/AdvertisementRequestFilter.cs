/*
 * Carries search criteria like AdvertisementFilter, but the category id is written under
 * categoryId instead of idCategory. AdvertisementsRequestPaging embeds it as Filter and serializes
 * it with null members ignored, so unset nullable values drop out of the JSON. The constructor
 * takes Language from LocalizeService, and a caller can overwrite it.
 */
using Brarovo.Solrivik.Comun.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Brarovo.Solrivik.WeShare.Service.Model
{
    public class AdvertisementRequestFilter
    {
        [JsonProperty("language")]
        public string Language { get; set; }

        [JsonProperty("favorites")]
        public bool Favorites { get; set; }
        [JsonProperty("idCountry")]
        public string IdCountry { get; set; }
        [JsonProperty("keywords")]
        public string Keywords { get; set; }
        /// <summary>
        /// This key differs from AdvertisementFilter, where the same property is written as
        /// idCategory.
        /// </summary>
        [JsonProperty("categoryId")]
        public string IdCategory { get; set; }
        [JsonProperty("fieldFilters")]
        public IEnumerable<AdvertisementFieldFilter> AdvertisementFieldFilters { get; set; }
        /// <summary>
        /// Each inner sequence is one group of field filters. The key keeps the literal spelling
        /// additionaFieldFilters.
        /// </summary>
        [JsonProperty("additionaFieldFilters")]
        public IEnumerable<IEnumerable<AdvertisementFieldFilter>> AdditionalAdvertisementFieldFilters { get; set; }
        [JsonProperty("priceFrom")]
        public int? PriceFrom { get; set; }
        [JsonProperty("priceTo")]
        public int? PriceTo { get; set; }
        [JsonProperty("type")]
        public string Type { get; set; }
        [JsonProperty("subcategoryKeys")]
        public string[] SubcategoryKeys { get; set; }
        /// <summary>
        /// Null means no vacancy count is sent.
        /// </summary>
        [JsonProperty("availablesVacancies")]
        public int? AvailablesVacancies { get; set; }
        [JsonProperty("idCreationUserMaster")]
        public string IdCreationUserMaster { get; set; }
        [JsonProperty("advertisementId")]
        public string AdvertisementId { get; set; }
        [JsonProperty("userId")]
        public string UserId { get; set; }
        /// <summary>
        /// Sets the current language before any initializer runs.
        /// </summary>
        public AdvertisementRequestFilter()
        {
            Language = LocalizeService.GetLanguage();
        }
    }
}
