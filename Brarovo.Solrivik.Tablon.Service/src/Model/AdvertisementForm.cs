/*
 * Holds the JSON body sent when saving an advertisement, built from an existing Advertisement. Its
 * Id picks the request in the advertisement service: null posts a new advertisement, and any other
 * value puts to that advertisement's URL. Properties typed object serialize whatever runtime value
 * they hold.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Tablon.Service.Model
{
    public class AdvertisementForm
    {
        [JsonProperty("id")]
        public object Id { get; set; }

        [JsonProperty("category")]
        public CategoryForm Category { get; set; }

        [JsonProperty("language")]
        public string Language { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("expiryDate")]
        public long ExpiryDate { get; set; }

        [JsonProperty("activated")]
        public bool? Activated { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("country")]
        public CountryForm Country { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("postalCode")]
        public string PostalCode { get; set; }

        [JsonProperty("address")]
        public string Address { get; set; }

        [JsonProperty("contactPerson")]
        public string ContactPerson { get; set; }

        [JsonProperty("email")]
        public object Email { get; set; }

        [JsonProperty("phoneNumber")]
        public string PhoneNumber { get; set; }

        [JsonProperty("price")]
        public decimal? Price { get; set; }

        [JsonProperty("images")]
        public AdvertisementImages Images { get; set; }

        [JsonProperty("imagesRemoved")]
        public IList<string> ImagesRemoved { get; set; }

        [JsonProperty("imagesData")]
        public IList<string> ImagesData { get; set; }

        [JsonProperty("updatedImagesData")]
        public IDictionary<string,string> UpdatedImagesData { get; set; }

        [JsonProperty("mainImage")]
        public object MainImage { get; set; }

        [JsonProperty("location")]
        public Location Location { get; set; }

        [JsonProperty("doneDeal")]
        public object DoneDeal { get; set; }

        [JsonProperty("subcategory")]
        public SubcategoryForm Subcategory { get; set; }

        [JsonProperty("currency")]
        public CurrencyForm Currency { get; set; }

        [JsonProperty("additionalFields")]
        public IList<AdditionalFieldForm> AdditionalFields { get; set; }

        /// <summary>
        /// Copies the text, contact, price, done-deal and activation values and the location from
        /// advertisement. Language, Type, ExpiryDate, Country, MainImage, Subcategory, Currency and
        /// AdditionalFields are not set here, so they stay null, or 0 for ExpiryDate, until a
        /// caller fills them.
        /// </summary>
        public AdvertisementForm(Advertisement advertisement)
        {
            this.Id = advertisement.Id;
            this.Title = advertisement.Title;
            this.Description = advertisement.Description;
            this.City = advertisement.City;
            this.PostalCode = advertisement.PostalCode;
            this.Address = advertisement.Address;
            this.ContactPerson = advertisement.ContactPerson;
            this.Email = advertisement.Email;
            this.PhoneNumber = advertisement.PhoneNumber;
            this.Price = advertisement.Price;
            this.DoneDeal = advertisement.DoneDeal;
            this.Activated = advertisement.Activated;
            // The image containers start empty rather than null, so a form with no image changes
            // serializes them as empty values instead of null.
            this.Images = new AdvertisementImages { Collection = new List<string>() };
            this.ImagesData = new List<string>();
            this.ImagesRemoved = new List<string>();
            this.UpdatedImagesData = new Dictionary<string,string>();
            this.Location = advertisement.Location;
            // advertisement.Category must be non-null, because the CategoryForm constructor reads
            // its Id and MaxExpiryTime.
            this.Category = new CategoryForm((Category)advertisement.Category);
        }
    }
}
