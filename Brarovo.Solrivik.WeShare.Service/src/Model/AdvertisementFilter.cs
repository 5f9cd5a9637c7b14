/*
 * Carries the search criteria for advertisement listings under camelCase JSON names.
 * AdvertisementsPaging embeds it as Filter, and its GetEscapedString drops null members, so any
 * nullable field left unset is left out of the output. The constructor fills Language with the
 * current language from LocalizeService.
 */
using System;
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Services;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.WeShare.Service.Model
{
	public class AdvertisementFilter
    {
        [JsonProperty("language")]
        public string Language { get; set; }

        /// <summary>
        /// A plain bool is never null, so it is always written, as false unless set.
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
        /// The JSON key is the literal additionaFieldFilters; renaming it changes the serialized
        /// name.
        /// </summary>
        [JsonProperty("additionaFieldFilters")]
        public IEnumerable<IEnumerable<AdvertisementFieldFilter>> AdditionalAdvertisementFieldFilters { get; set; }
        /// <summary>
        /// Null price bounds are left out of the output when serialized through
        /// AdvertisementsPaging.GetEscapedString.
        /// </summary>
        [JsonProperty("priceFrom")]
        public int? PriceFrom { get; set; }
        [JsonProperty("priceTo")]
        public int? PriceTo { get; set; }
        [JsonProperty("type")]
        public string Type { get; set; }
        [JsonProperty("subcategoryKeys")]
        public string[] SubcategoryKeys{ get; set; }
        [JsonProperty("availablesVacancies")]
        public int? AvailablesVacancies { get; set; }
        [JsonProperty("idCreationUserMaster")]
        public string IdCreationUserMaster { get; set; }
        [JsonProperty("advertisementId")]
        public string AdvertisementId { get; set; }
        [JsonProperty("userId")]
        public string UserId { get; set; }
        /// <summary>
        /// Object initializers run after this constructor, so an initializer or incoming JSON can
        /// still replace the language stamped here.
        /// </summary>
        public AdvertisementFilter(){
            Language = LocalizeService.GetLanguage();
        }
    }
}
