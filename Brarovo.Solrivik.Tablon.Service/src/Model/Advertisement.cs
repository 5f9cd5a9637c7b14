/*
 * Maps one advertisement as the server sends it in JSON onto typed properties, using Newtonsoft
 * attributes to pair each JSON key with a property. Value fields are nullable, so a key that is
 * missing or null stays null instead of turning into false or zero. Nested objects (category,
 * country, currency, creator, location, images) deserialize into the other model classes.
 * Properties typed object take any JSON shape without a schema.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Tablon.Service.Model
{

    /// <summary>
    /// Has no constructor or logic; every value comes from deserialization or from direct
    /// assignment.
    /// </summary>
    public class Advertisement
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("activated")]
        public bool? Activated { get; set; }

        /// <summary>
        /// The JSON key is "additionalFields", not "characteristics"; renaming the attribute would
        /// break the mapping.
        /// </summary>
        [JsonProperty("additionalFields")]
        public IEnumerable<Characteristic> Characteristics { get; set; }

        [JsonProperty("address")]
        public string Address { get; set; }

        /// <summary>
        /// Json.NET fills object-typed properties with whatever JSON value it finds, so callers
        /// have to inspect the runtime type before use.
        /// </summary>
        [JsonProperty("approvalDate")]
        public object approvalDate { get; set; }

        [JsonProperty("blockUser")]
        public object BlockUser { get; set; }

        [JsonProperty("blockedDate")]
        public object BlockedDate { get; set; }

        /// <summary>
        /// Typed as CategoryDetail, so the category's fields and subcategories are read here when
        /// the payload includes them.
        /// </summary>
        [JsonProperty("category")]
        public CategoryDetail Category { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("contactPerson")]
        public string ContactPerson { get; set; }

        [JsonProperty("country")]
        public Country Country { get; set; }

        /// <summary>
        /// The three dates arrive as plain numbers and stay unconverted; no unit is applied here.
        /// </summary>
        [JsonProperty("creationDate")]
        public long? CreationDate { get; set; }

        [JsonProperty("creationUser")]
        public User CreationUser { get; set; }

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

        [JsonProperty("imagesData")]
        public object ImagesData { get; set; }

        /// <summary>
        /// Uses the same shape as Images, a list of strings plus an optional main index.
        /// </summary>
        [JsonProperty("imagesInstanciating")]
        public AdvertisementImages ImagesInstanciating { get; set; }

        [JsonProperty("imagesRemoved")]
        public object ImagesRemoved { get; set; }

        [JsonProperty("imagesRemovedInstanciating")]
        public IEnumerable<object> ImagesRemovedInstanciating { get; set; }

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

        [JsonProperty("newsletterSent")]
        public object NewsletterSent { get; set; }

        [JsonProperty("phoneNumber")]
        public string PhoneNumber { get; set; }

        [JsonProperty("postalCode")]
        public string PostalCode { get; set; }

        /// <summary>
        /// Decimal keeps the price exact; PreviousPrice stays null when the server sends no earlier
        /// price.
        /// </summary>
        [JsonProperty("previousPrice")]
        public decimal? PreviousPrice { get; set; }

        [JsonProperty("price")]
        public decimal? Price { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("subcategory")]
        public AdvertisementSubcategory Subcategory { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("updatedImagesData")]
        public object UpdatedImagesData { get; set; }

        [JsonProperty("visits")]
        public int? Visits { get; set; }
    }

    /// <summary>
    /// Groups an advertisement's image strings with the index of the main one.
    /// </summary>
    public class AdvertisementImages
    {
        [JsonProperty("collection")]
        public IList<string> Collection { get; set; }

        /// <summary>
        /// Nullable, and nothing here checks it against the length of Collection.
        /// </summary>
        [JsonProperty("mainIndex")]
        public int? MainIndex { get; set; }
    }
}
