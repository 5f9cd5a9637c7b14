/*
 * Wraps an advertisement service model as a bindable item for the views. The constructor and
 * Reload both run LoadAdvertisementProperties, which copies the model into observable properties.
 * Along the way it builds image URLs through the advertisement service and a static map image
 * through the map service, and reads price colors from the application resources. The Contains
 * properties are computed on each read. Most are re-notified by the setter of the property they
 * read, but ContainsPrice is re-notified from the PriceDrop setter. Reload also raises
 * CharacteristicsUpdated, and Visible records whether a model was given at all.
 */
using System.Collections.ObjectModel;
using Xamarin.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Tablon.Factory;
using Brarovo.Solrivik.Tablon.Service.Services;
using Brarovo.Solrivik.Tablon.Service;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Tablon.Model
{
    public class AdvertisementItem : ObservableObject
    {
        /// <summary>
        /// Field initializers run before the constructor body, so both services are resolved before
        /// the constructor calls LoadAdvertisementProperties, which uses them.
        /// </summary>
        IAdvertisementService advertisementService = DependencyService.Get<IAdvertisementService>();
        IMapService mapService = DependencyService.Get<IMapService>();

        #region public properties

        string id;
        public string Id
        {
            get { return id; }
            set { SetProperty(ref id, value); }
        }
        string type;
        public string Type
        {
            get { return type; }
            set { SetProperty(ref type, value); }
        }
        string category;
        public string Category
        {
            get { return category; }
            set { SetProperty(ref category, value); }
        }
        string advertisementTitle;
        public string AdvertisementTitle
        {
            get { return advertisementTitle; }
            set { SetProperty(ref advertisementTitle, value); }
        }
        string image;
        public string Image
        {
            get { return image; }
            set { SetProperty(ref image, value); }
        }
        ObservableCollection<string> images;
        public ObservableCollection<string> Images
        {
            get { return images; }
            set { SetProperty(ref images, value); }
        }
        int mainImage;
        public int MainImage
        {
            get { return mainImage; }
            set { SetProperty(ref mainImage, value); }
        }
        string price;
        public string Price
        {
            get { return price; }
            set { SetProperty(ref price, value); }
        }
        string currency;
        public string Currency
        {
            get { return currency; }
            set { SetProperty(ref currency, value); }
        }
        DateTime creationDate;
        public DateTime CreationDate
        {
            get { return creationDate; }
            set { SetProperty(ref creationDate, value); }
        }
        string creationDateString;
        public string CreationDateString
        {
            get { return creationDateString; }
            set { SetProperty(ref creationDateString, value); }
        }
        string description;
        public string Description
        {
            get { return description; }
            set { SetProperty(ref description, value); }
        }

        string footerDescription;
        public string FooterDescription
        {
            get { return footerDescription; }
            set { SetProperty(ref footerDescription, value); }
        }

        string city;
        public string City
        {
            get { return city; }
            set { SetProperty(ref city, value); }
        }
        bool favoriteIconVisible;
        public bool FavoriteIconVisible
        {
            get { return favoriteIconVisible; }
            set { SetProperty(ref favoriteIconVisible, value); }
        }
        bool visible;
        public bool Visible
        {
            get { return visible; }
            set { SetProperty(ref visible, value); }
        }
        bool doneDeal;
        public bool DoneDeal
        {
            get { return doneDeal; }
            set { SetProperty(ref doneDeal, value); }
        }
        bool priceDrop;
        public bool PriceDrop
        {
            get { return priceDrop; }
            // ContainsPrice reads Price but is notified from here. In LoadAdvertisementProperties,
            // PriceDrop is assigned after Price, so bindings re-read ContainsPrice once the new
            // price is in place.
            set { SetProperty(ref priceDrop, value); OnPropertyChanged(nameof(ContainsPrice)); }
        }

        /// <summary>
        /// True for any non-empty price string, so a price formatted as an empty string counts as
        /// no price.
        /// </summary>
        public bool ContainsPrice => !string.IsNullOrEmpty(Price);

        string priceTextColor;

        public string PriceTextColor
        {
            get { return priceTextColor; }
            set { SetProperty(ref priceTextColor, value); }
        }

        string priceDetailTextColor;

        public string PriceDetailTextColor
        {
            get { return priceDetailTextColor; }
            set { SetProperty(ref priceDetailTextColor, value); }
        }

        /// <summary>
        /// Raised only by Reload, and only when Characteristics is non-null after loading; building
        /// the item in the constructor never raises it.
        /// </summary>
        public event EventHandler CharacteristicsUpdated;

        ObservableCollection<CharacteristicItemBase> characteristics;
        public ObservableCollection<CharacteristicItemBase> Characteristics
        {
            get { return characteristics; }
            set { SetProperty(ref characteristics, value); OnPropertyChanged(nameof(ContainsCharacteristics)); }
        }

        /// <summary>
        /// The null check lets an item built from a model without characteristics report false
        /// instead of throwing.
        /// </summary>
        public bool ContainsCharacteristics { get { return Characteristics != null && characteristics.Any(); } }

        string location;
        public string Location
        {
            get { return location; }
            set { SetProperty(ref location, value); }
        }
        double latitude;
        public double Latitude
        {
            get { return latitude; }
            set { SetProperty(ref latitude, value); }
        }
        double longitude;
        public double Longitude
        {
            get { return longitude; }
            set { SetProperty(ref longitude, value); }
        }
        string countryId;
        public string CountryId
        {
            get { return countryId; }
            set { SetProperty(ref countryId, value); }
        }
        string countryName;
        public string CountryName
        {
            get { return countryName; }
            set { SetProperty(ref countryName, value); }
        }
        string imageMap;
        public string ImageMap
        {
            get { return imageMap; }
            set { SetProperty(ref imageMap, value); OnPropertyChanged(nameof(ContainsImageMap)); }
        }

        /// <summary>
        /// Evaluated on each read: the map is hidden whenever IsBaiduApp returns true, even if a
        /// map URL was loaded.
        /// </summary>
        public bool ContainsImageMap { get { return !string.IsNullOrWhiteSpace(ImageMap) && !LocalizeService.IsBaiduApp(); } }

        string contact;
        public string Contact
        {
            get { return contact; }
            set { SetProperty(ref contact, value); }
        }
        string userName;
        public string UserName
        {
            get { return userName; }
            set { SetProperty(ref userName, value); }
        }
        int visitsNumber;
        public int VisitsNumber
        {
            get { return visitsNumber; }
            set { SetProperty(ref visitsNumber, value); }
        }
        string contactMail;
        public string ContactMail
        {
            get { return contactMail; }
            set { SetProperty(ref contactMail, value); OnPropertyChanged(nameof(ContainsContactMail)); }
        }

        public bool ContainsContactMail { get { return !string.IsNullOrWhiteSpace(ContactMail); } }

        // Propiedades que no se usan para pintar
        public string CurrencyId { get; set; }
        public string CategoryId { get; set; }
        public string LanguageId { get; set; }
        public string SubcategoryId { get; set; }
        public long? ExpiryDate { get; set; }
        public string PostalCode { get; set; }
        public string Address { get; set; }
        /// <summary>
        /// Keeps the raw characteristic list exactly as received, while Characteristics holds the
        /// items built from it by CharacteristicItemFactory.
        /// </summary>
        public IEnumerable<Service.Model.Characteristic> AdditionalFields { get; set; }

        string contactPhoneNumber;
        public string ContactPhoneNumber
        {
            get { return contactPhoneNumber; }
            set { SetProperty(ref contactPhoneNumber, value); OnPropertyChanged(nameof(ContainsContactPhoneNumber)); }
        }

        public bool ContainsContactPhoneNumber { get { return !string.IsNullOrWhiteSpace(ContactPhoneNumber); } }

        /// <summary>
        /// Characteristics is only assigned when the model carries characteristics and is never set
        /// back to null, so once true this stays true across reloads.
        /// </summary>
        public bool FullLoaded { get { return Characteristics != null; } }

        public Func<double> ViewHeaderHeight { get; set; }
        public Func<double> ViewDetailsHeight { get; set; }

        #endregion

        #region public methods

        /// <summary>
        /// Refreshes this same instance, so existing bindings stay attached. Characteristics is
        /// replaced only when the new model has characteristics, so a collection from an earlier
        /// load also passes the null check.
        /// </summary>
        public void Reload(Service.Model.Advertisement advertisement)
        {
            LoadAdvertisementProperties(advertisement);
            if (Characteristics != null)
                CharacteristicsUpdated?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region constructors

        /// <summary>
        /// A null model leaves every field at its default and only sets Visible to false.
        /// </summary>
        public AdvertisementItem(Service.Model.Advertisement advertisement)
        {
            LoadAdvertisementProperties(advertisement);
        }

        #endregion

        #region private methods

        void LoadAdvertisementProperties(Service.Model.Advertisement advertisement)
        {
            // With a null model nothing below runs and the properties keep their previous values;
            // only Visible changes.
            if (advertisement != null)
            {
                Id = advertisement.Id;
                Type = advertisement.Type;
                // Category must be non-null because it is dereferenced without a check. A null
                // name becomes an empty string; otherwise the name is translated into the current
                // language.
                Category = advertisement.Category.Name == null ? "" : advertisement.Category.Name.GetTranslatedText(LocalizeService.GetLanguage());
                CategoryId = advertisement.Category.Id;
                Price = advertisement.Price.ToCurrencyString("");
                Currency = advertisement.Currency != null ? advertisement.Currency.Symbol : string.Empty;
                CurrencyId = advertisement.Currency != null ? advertisement.Currency.Id : string.Empty;
                LanguageId = advertisement.Language;
                ExpiryDate = advertisement.ExpiryDate;
                PostalCode = advertisement.PostalCode;
                AdditionalFields = advertisement.Characteristics;
                Address = advertisement.Address;
                SubcategoryId = advertisement.Subcategory != null ? advertisement.Subcategory.Key : string.Empty;
                Description = advertisement.Description;
                City = advertisement.City;
                // A missing creation date becomes 0 milliseconds before conversion.
                CreationDate = GenericUtils.MillisecondsToDateTime(advertisement.CreationDate.GetValueOrDefault());
                // Today's items show the localized today text. Other dates use
                // day/month/four-digit year, zero-padded, so day 5 of month 3 is written as 05/03/
                // followed by the year. The '/' is the current culture's date separator.
                CreationDateString = CreationDate.Date == DateTime.Today ? TextResources.tda_advertisement_today : CreationDate.ToString("dd/MM/yyyy");
                Location = GetLocationString(advertisement);
                // Coordinates are updated only when the model has a location. A missing latitude
                // or longitude becomes 0, and on Reload without a location the previous
                // coordinates stay.
                if (advertisement.Location != null)
                {
                    Latitude = advertisement.Location.Latitude.HasValue ? advertisement.Location.Latitude.Value : 0;
                    Longitude = advertisement.Location.Longitude.HasValue ? advertisement.Location.Longitude.Value : 0;
                }
                // Country is dereferenced without a null check here, so it must be present.
                CountryId = advertisement.Country.Id;
                Contact = advertisement.ContactPerson;
                UserName = advertisement.CreationUser?.Name;
                AdvertisementTitle = advertisement.Title;
                // The icon is visible when the advertisement is not yet a favorite; a null flag
                // counts as not favorite, so the icon shows.
                FavoriteIconVisible = !advertisement.Favorite.GetValueOrDefault();
                DoneDeal = advertisement.DoneDeal.GetValueOrDefault();
                VisitsNumber = advertisement.Visits.GetValueOrDefault();
                ContactMail = advertisement.Email;
                ContactPhoneNumber = advertisement.PhoneNumber;
                // ContainsPrice reads the Price just assigned above. With a price the footer shows
                // the title, without one the description. Only Environment.NewLine sequences are
                // removed, and a null source leaves the footer null.
                FooterDescription = (ContainsPrice ? AdvertisementTitle : Description)?.Replace(Environment.NewLine, string.Empty);
                var Secondimages = new List<string>();
                // The main index must be present and below the image count. With 3 images,
                // MainIndex 2 selects the third one, while MainIndex 3 falls back to the category
                // icon.
                if (advertisement.Images != null && advertisement.Images.MainIndex != null && advertisement.Images.Collection.Count() > advertisement.Images.MainIndex)
                {
                    Image = advertisementService.GetAdvertisementImageURL(advertisement.Category.Id, advertisement.Id, advertisement.Images.Collection.ElementAt(advertisement.Images.MainIndex.Value));
                    // The gallery holds every image, including the main one, in the model's order,
                    // so MainImage indexes into it.
                    foreach (string image in advertisement.Images.Collection)
                        Secondimages.Add(advertisementService.GetAdvertisementImageURL(advertisement.Category.Id, advertisement.Id, image));
                }
                else
                {
                    // Fallback: the large category icon becomes both the main image and the only
                    // gallery entry.
                    Image = advertisementService.GetCategoryImageURL(advertisement.Category.Id, advertisement.Category.LargeIconPath);
                    Secondimages.Add(Image);
                }
                Images = new ObservableCollection<string>(Secondimages);
                // Becomes 0 when the model has no image data or no main index.
                MainImage = advertisement.Images?.MainIndex ?? 0;
                // The previous price must be present, and a missing current price counts as 0. A
                // previous price of 100 with a current price of 80 gives true, and a missing
                // current price with a previous price of 100 also gives true.
                PriceDrop = advertisement.PreviousPrice != null && advertisement.Price.GetValueOrDefault() < advertisement.PreviousPrice;
                // Both resource keys must exist and hold Color values, since they are cast
                // directly; the result is stored as a hex string.
                PriceTextColor = PriceDrop ? ((Color)Application.Current.Resources["ColorPriceDropTablon"]).GetHexString() : ((Color)Application.Current.Resources["ColorBlackTablon"]).GetHexString();
                PriceDetailTextColor = PriceDrop ? ((Color)Application.Current.Resources["ColorPriceDropTablon"]).GetHexString() : ((Color)Application.Current.Resources["ColorDarkGrayTablon"]).GetHexString();
                // The factory combines the received characteristics with the category id. A model
                // without characteristics leaves the current collection untouched.
                if (advertisement.Characteristics != null)
                    Characteristics = new ObservableCollection<CharacteristicItemBase>(CharacteristicItemFactory.CreateAndMerge(advertisement.Characteristics.ToList(), advertisement.Category.Id));

                // The map image is requested only for a valid location; otherwise ImageMap keeps
                // its previous value.
                if (advertisement.Location != null && advertisement.Location.IsValid)
                    ImageMap = mapService.GetImageMap(advertisement.Location.Latitude.GetValueOrDefault(), advertisement.Location.Longitude.GetValueOrDefault());
            }
            // Runs for both branches, so a null model makes the item invisible.
            Visible = advertisement != null;
        }

        string GetLocationString(Service.Model.Advertisement advertisement)
        {
            // Blank parts are dropped before joining. Address "A", no postal code, city "C" and
            // country description "P" give "A - C - P"; if all four are blank the result is an
            // empty string.
            var locationsArray = new[] { advertisement.Address, advertisement.PostalCode, advertisement.City, advertisement.Country?.Description?.ToString() };
            return string.Join(" - ", locationsArray.Where(l => !string.IsNullOrWhiteSpace(l)));
        }

        #endregion
    }
}
