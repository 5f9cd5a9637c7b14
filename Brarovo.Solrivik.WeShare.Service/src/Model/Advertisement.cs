/*
 * Holds one advertisement as the backend returns it, with each property bound to its JSON key
 * through JsonProperty. Almost all value-type fields are nullable, so an absent key stays null
 * rather than becoming 0 or false; Expired is the exception and reads false when missing. The
 * class nests other model types for category, country, currency, images, location and the creating
 * user. AdvertisementForm copies from it to build a request body.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.WeShare.Service.Model
{
    public class Advertisement
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("activated")]
        public bool? Activated { get; set; }

        /// <summary>
        /// The JSON key additionalFields is exposed under the name Characteristics;
        /// AdvertisementForm maps it back to AdditionalFields.
        /// </summary>
        [JsonProperty("additionalFields")]
        public IEnumerable<Characteristic> Characteristics { get; set; }

        [JsonProperty("address")]
        public string Address { get; set; }

        [JsonProperty("category")]
        public CategoryDetail Category { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("contactPerson")]
        public string ContactPerson { get; set; }

        [JsonProperty("country")]
        public Country Country { get; set; }

        /// <summary>
        /// Dates arrive as plain numbers and are kept as long, with no conversion.
        /// </summary>
        [JsonProperty("creationDate")]
        public long? CreationDate { get; set; }

        [JsonProperty("creationUser")]
        public WeshareUser CreationUser { get; set; }

        [JsonProperty("currency")]
        public Currency Currency { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("doneDeal")]
        public bool? DoneDeal { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("expiryDate")]
        public long? ExpiryDate { get; set; }

        [JsonProperty("favorite")]
        public bool? Favorite { get; set; }

        [JsonProperty("images")]
        public AdvertisementImages Images { get; set; }

        [JsonProperty("language")]
        public string Language { get; set; }

        [JsonProperty("location")]
        public Location Location { get; set; }

        [JsonProperty("locationStr")]
        public string LocationStr { get; set; }

        [JsonProperty("mainImage")]
        public string MainImage { get; set; }

        [JsonProperty("modificationDate")]
        public long? ModificationDate { get; set; }

        [JsonProperty("phoneNumber")]
        public string PhoneNumber { get; set; }

        [JsonProperty("postalCode")]
        public string PostalCode { get; set; }

        /// <summary>
        /// Both price fields use decimal, so JSON numbers are read without binary floating-point
        /// rounding.
        /// </summary>
        [JsonProperty("previousPrice")]
        public decimal? PreviousPrice { get; set; }

        [JsonProperty("price")]
        public decimal? Price { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("subcategory")]
        public Subcategory Subcategory { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("visits")]
        public int? Visits { get; set; }

        /// <summary>
        /// Vacancies, AvailablesVacancies and OccupiedVacancies are three separate server values;
        /// nothing in this class keeps them consistent with one another.
        /// </summary>
        [JsonProperty("vacancies")]
        public int? Vacancies { get; set; }

        [JsonProperty("availablesVacancies")]
        public int? AvailablesVacancies { get; set; }

        [JsonProperty("occupiedVacancies")]
        public int? OccupiedVacancies { get; set; }

        [JsonProperty("expired")]
        public bool Expired { get; set; }

        [JsonProperty("state")]
        public string State { get; set; }

        [JsonProperty("numberOfPeople")]
        public int? NumberOfPeople { get; set; }

        [JsonProperty("expressId")]
        public string ExpressId { get; set; }

        [JsonProperty("userName")]
        public string UserName { get; set; }

        [JsonProperty("userImage")]
        public string UserImage { get; set; }

        /// <summary>
        /// A nested object of the same type under the key advertisement. Json.NET fills it
        /// recursively, and it stays null when the key is absent.
        /// </summary>
        [JsonProperty("advertisement")]
        public Advertisement advertisement { get; set; } 
    }
}
