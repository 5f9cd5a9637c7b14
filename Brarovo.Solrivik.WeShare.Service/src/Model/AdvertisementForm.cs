/*
 * Shapes the request body for an advertisement and is built from an existing Advertisement by its
 * single constructor. Scalar fields are copied across, while country, category and subcategory are
 * reduced to small form objects that carry only an id or a key. All image collections start empty,
 * so none of the source advertisement's images are carried over, and the form holds image data
 * only once callers add it.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.WeShare.Service.Model
{
    public class AdvertisementForm
    {
        /// <summary>
        /// Id, Email, MainImage and DoneDeal are typed object, so Json.NET writes whatever value is
        /// assigned using its runtime type.
        /// </summary>
        [JsonProperty("id")]
        public object Id { get; set; }

        [JsonProperty("category")]
        public CategoryForm Category { get; set; }

        [JsonProperty("language")]
        public string Language { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("expiryDate")]
        public long? ExpiryDate { get; set; }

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
        public IDictionary<string, string> UpdatedImagesData { get; set; }

        [JsonProperty("mainImage")]
        public object MainImage { get; set; }

        [JsonProperty("location")]
        public Location Location { get; set; }

        [JsonProperty("doneDeal")]
        public object DoneDeal { get; set; }

        [JsonProperty("additionalFields")]
        public IEnumerable<Characteristic> AdditionalFields { get; set; }

        [JsonProperty("vacancies")]
        public int? Vacancies { get; set; }

        [JsonProperty("availablesVacancies")]
        public int? AvailablesVacancies { get; set; }

        [JsonProperty("occupiedVacancies")]
        public int? OccupiedVacancies { get; set; }

        [JsonProperty("subcategory")]
        public SubcategoryForm Subcategory { get; set; }


        /// <summary>
        /// Requires advertisement, its Country and its Category to be non-null, because each is
        /// dereferenced without a check; Subcategory alone is optional.
        /// </summary>
        public AdvertisementForm(Advertisement advertisement)
        {
            Id = advertisement.Id;
            Title = advertisement.Title;
            Description = advertisement.Description;
            City = advertisement.City;
            PostalCode = advertisement.PostalCode;
            Address = advertisement.Address;
            ContactPerson = advertisement.ContactPerson;
            Email = advertisement.Email;
            PhoneNumber = advertisement.PhoneNumber;
            Price = advertisement.Price;
            DoneDeal = advertisement.DoneDeal;
            Activated = advertisement.Activated;
            Type = advertisement.Type;
            // AdditionalFields and Location are assigned by reference, so they share the same
            // instances as the source advertisement.
            AdditionalFields = advertisement.Characteristics;
            // Only the country id is kept; every other Country field is dropped from the form.
            this.Country = new CountryForm() { Id = advertisement.Country.Id };
            this.Language = advertisement.Language;
            ExpiryDate = advertisement.ExpiryDate;
            Vacancies = advertisement.Vacancies;
            AvailablesVacancies = advertisement.AvailablesVacancies;
            OccupiedVacancies = advertisement.OccupiedVacancies;
            // The Images wrapper gets an empty list and leaves MainIndex null. MainImage is never
            // set here and remains null.
            this.Images = new AdvertisementImages() { Collection = new List<string>() };
            this.ImagesData = new List<string>();
            this.ImagesRemoved = new List<string>();
            this.UpdatedImagesData = new Dictionary<string, string>();
            this.Location = advertisement.Location;
            this.Category = new CategoryForm(advertisement.Category);
            // Without a subcategory the property stays null instead of holding an empty
            // SubcategoryForm.
            if (advertisement.Subcategory != null)
            {
                this.Subcategory = new SubcategoryForm(advertisement.Subcategory);
            }
        }
    }

}
