/*
 * Maps one ArticleContent describing a city onto bindable properties: identity, category, name,
 * country, description, main image, thumbnail, map coordinate and radius. Reload sets the
 * top-level values and the featured flag first, then reads each content field by its Path.
 * IsFeatured depends on the publish date and on the city service's record of opened cities.
 * SetAsNotFeaturedCity writes to that record, so a city cleared once stays unfeatured on later
 * reloads.
 */
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Extensions;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Model
{
    public class TravelInCityItem : ObservableObject
    {
        /// <summary>
        /// Compared exactly with ContentField.Path. Fields with other paths are ignored.
        /// </summary>
        const string IMAGE_PATH = "image";
        const string THUMBNAIL_PATH = "thumbnail";
        const string NAME_PATH = "name";
        const string COUNTRY_PATH = "country";
        const string DESCRIPTION_PATH = "description";
        const string LOCATION_PATH = "latlong";
        const string RADIUS_PATH = "radius";

        string idCity;
        public string IdCity
        {
            get { return idCity; }
            set { SetProperty(ref idCity, value); }
        }

        string categoryCityId;
        public string CategoryCityId
        {
            get { return categoryCityId; }
            set { SetProperty(ref categoryCityId, value); }
        }

        string name;
        public string Name
        {
            get { return name; }
            set { SetProperty(ref name, value); }
        }


        string country;
        public string Country
        {
            get { return country; }
            set { SetProperty(ref country, value); }
        }

        public string TitleContent { get; private set; }

        ThumbnailItem thumbnailImage;
        public ThumbnailItem ThumbnailImage
        {
            get { return thumbnailImage; }
            set { SetProperty(ref thumbnailImage, value); }
        }

        ThumbnailItem image;
        public ThumbnailItem Image
        {
            get { return image; }
            set { SetProperty(ref image, value); }
        }

        string description;
        public string Description
        {
            get { return description; }
            set { SetProperty(ref description, value); }
        }

        CoordinateItem location;
        public CoordinateItem Location
        {
            get { return location; }
            set { SetProperty(ref location, value); }
        }

        public System.DateTime PublishDate { get; private set; }

        bool isFeatured;
        public bool IsFeatured
        {
            get { return isFeatured; }
            set { SetProperty(ref isFeatured, value); }
        }

        double radiusKm;
        public double RadiusKm
        {
            get { return radiusKm; }
            set { SetProperty(ref radiusKm, value); }
        }

        #region Constructor

        public TravelInCityItem(ArticleContent content)
        {
            Reload(content);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Does nothing on null content. Properties whose field is absent in the new content keep
        /// their previous values.
        /// </summary>
        public void Reload(ArticleContent content)
        {
            if (content == null)
            {
                return;
            }

            TitleContent = content.Content?.Title;
            IdCity = content.ContentId;
            // Only the first category id is kept. A null or empty category list gives null.
            CategoryCityId = content.CategoriesId?.FirstOrDefault();
            // A missing publish date becomes the default DateTime, which always lies more than 90
            // days back, so such a city is never featured.
            PublishDate = content.PublishDate.GetValueOrDefault();
            // Must run after IdCity and PublishDate are assigned, since it reads both.
            SetIsFeaturedCityProperty();

            if (content.Content?.ContentFields == null)
            {
                return;
            }

            foreach (var contentField in content.Content.ContentFields)
            {
                switch (contentField?.Path)
                {
                    case IMAGE_PATH:
                        Media mediaImage = contentField?.Media?.FirstOrDefault();

                        if (mediaImage == null)
                        {
                            continue;
                        }

                        // The first image creates the ThumbnailItem and later reloads reuse it.
                        // Bindings keep the same object, and the thumbnail branch below follows
                        // the same rule.
                        if (Image == null)
                        {
                            Image = new ThumbnailItem(RouterUtils.GetGraphQLUrlImage(mediaImage.Url));
                        }
                        else
                        {
                            Image.Reload(RouterUtils.GetGraphQLUrlImage(mediaImage.Url));
                        }

                        continue;

                    case THUMBNAIL_PATH:
                        Media mediaThumbnail = contentField?.Media?.FirstOrDefault();

                        if (mediaThumbnail == null)
                        {
                            continue;
                        }

                        if (ThumbnailImage == null)
                        {
                            ThumbnailImage = new ThumbnailItem(RouterUtils.GetGraphQLUrlImage(mediaThumbnail.Url));
                        }
                        else
                        {
                            ThumbnailImage.Reload(RouterUtils.GetGraphQLUrlImage(mediaThumbnail.Url));
                        }

                        continue;

                    case NAME_PATH:
                        Name = contentField?.Value?.FirstOrDefault();
                        continue;

                    case COUNTRY_PATH:
                        Country = contentField?.Value?.FirstOrDefault();
                        continue;

                    case DESCRIPTION_PATH:
                        Description = contentField?.Value?.FirstOrDefault();
                        continue;

                    case LOCATION_PATH:
                        // Takes the first coordinate of the first map entry. Any missing level
                        // leaves Location unchanged.
                        Coordinate coordinate = contentField?.Map?.FirstOrDefault()?.Coordinate?.FirstOrDefault();

                        if (coordinate == null)
                        {
                            continue;
                        }

                        Location = new CoordinateItem(coordinate.Latitude, coordinate.Longitude);

                        continue;

                    case RADIUS_PATH:
                        string value = contentField?.Value?.FirstOrDefault();

                        // A field with no value leaves RadiusKm as it was. Otherwise the string
                        // goes through the invariant-culture extension with 0 passed in.
                        if (value != null)
                        {
                            RadiusKm = value.ToDoubleInvariantCulture(0);
                        }
                        continue;
                }
            }
        }

        /// <summary>
        /// Records the city as opened in the city service before clearing the flag. Without that,
        /// the next Reload would compute IsFeatured as true again for a recent city.
        /// </summary>
        public void SetAsNotFeaturedCity()
        {
            Facades.Get<Services.ITravelInCityService>().SetCityAsOpened(IdCity);
            IsFeatured = false;
        }

        #endregion

        #region Private Methods
        
        void SetIsFeaturedCityProperty()
        {
            // Featured means published less than 90 days before now and not yet opened. A city
            // published 30 days ago and never opened is featured. One published 120 days ago is
            // not, opened or not.
            bool isNewCity = (System.DateTime.Now - PublishDate).TotalDays < 90;
            IsFeatured = isNewCity && !Facades.Get<Services.ITravelInCityService>().CityHasBeenOpened(IdCity);
        }

        #endregion
    }
}
