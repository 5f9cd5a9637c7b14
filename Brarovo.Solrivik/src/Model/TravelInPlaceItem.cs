/*
 * Maps a GraphQL place record into a bindable place view model. The constructor hands off to
 * Reload. Reload first copies the record's top-level values (rating, votes, user rating, id, date,
 * title, comment settings, categories) and derives the section type from the category ids. It then
 * walks the content fields, matching each field's path to fill text, flags, price, ambassador,
 * images and location. The price description depends on the section type, so that type has to be
 * set before the loop. Reload can run again on the same instance to refresh it, and UpdateRating
 * copies only the rating totals from another item.
 */
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Extensions;
using Brarovo.Solrivik.Service.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using GraphQLModel=Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Model
{
    public class TravelInPlaceItem : ObservableObject
    {
        /// <summary>
        /// Path keys compared with each content field's Path in Reload. The three ambassador
        /// sub-keys (username, center, ambassador_description) are looked up among the nested
        /// fields of the ambassador field, not at the top level.
        /// </summary>
        private const string IMAGE_LIST_PATH = "image_list";
        private const string IMAGE_PATH = "image_detail";
        private const string DESCRIPTION_PATH = "description";
        private const string NAME_PATH = "name";
        private const string SUBTITLE_PATH = "subtitle";
        private const string PET_FRIENDLY_PATH = "pet_friendly";
        private const string VEGAN_PATH = "vegan";
        private const string KIDS_PATH = "kids";
        private const string PRICE_RANGE_PATH = "price_range";
        private const string PRICE_PATH = "price";
        private const string ADDRESS_PATH = "address";
        private const string URL_PATH = "url";
        private const string TELEPHONE_PATH = "telephone";
        private const string AMBASSADOR_PATH = "ambassador";
        private const string AMBASSADOR_USERNAME_PATH = "username";
        private const string AMBASSADOR_CENTER_PATH = "center";
        private const string AMBASSADOR_DESCRIPTION_PATH = "ambassador_description";
        private const string LOCATION_PATH = "location";

        /// <summary>
        /// Plain auto-property set from the record's ContentId; unlike the other properties it is
        /// not assigned through SetProperty.
        /// </summary>
        public string IdPlaceItem { get; private set; }

        private string name;
        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                SetProperty(ref name, value);
            }
        }

        private string subtitle;
        public string Subtitle
        {
            get
            {
                return subtitle;
            }

            set
            {
                SetProperty(ref subtitle, value);
            }
        }

        /// <summary>
        /// Reload only ever sets this to true, when the ambassador field carries a non-empty
        /// username; otherwise it keeps its current value.
        /// </summary>
        private bool isRecommended;
        public bool IsRecommended
        {
            get
            {
                return isRecommended;
            }

            set
            {
                SetProperty(ref isRecommended, value);
            }
        }

        private float rating;
        public float Rating
        {
            get
            {
                return rating;
            }

            set
            {
                SetProperty(ref rating, value);
            }
        }

        private int totalVotes;
        public int TotalVotes
        {
            get
            {
                return totalVotes;
            }

            set
            {
                SetProperty(ref totalVotes, value);
            }
        }

        /// <summary>
        /// Rebuilt as a new TravelInUserRating from the record on every Reload, so the instance
        /// changes even when the data does not.
        /// </summary>
        private TravelInUserRating userRating;
        public TravelInUserRating UserRating
        {
            get
            {
                return userRating;
            }

            private set
            {
                SetProperty(ref userRating, value);
            }
        }

        private bool isVegan;
        public bool IsVegan
        {
            get
            {
                return isVegan;
            }

            set
            {
                SetProperty(ref isVegan, value);
            }
        }

        private bool isKidsFriendly;
        public bool IsKidsFriendly
        {
            get
            {
                return isKidsFriendly;
            }

            set
            {
                SetProperty(ref isKidsFriendly, value);
            }
        }

        private bool isPetFriendly;
        public bool IsPetFriendly
        {
            get
            {
                return isPetFriendly;
            }

            set
            {
                SetProperty(ref isPetFriendly, value);
            }
        }

        /// <summary>
        /// Assigned only when the price_range option parses case-insensitively to the enum;
        /// otherwise it keeps its previous value, which on a new item is the enum default.
        /// </summary>
        private TravelInPriceRange travelInPriceRange;
        public TravelInPriceRange TravelInPriceRange
        {
            get
            {
                return travelInPriceRange;
            }

            private set
            {
                SetProperty(ref travelInPriceRange, value);
            }
        }

        /// <summary>
        /// Title of the content record itself, kept apart from Name, which comes from the name
        /// field.
        /// </summary>
        private string titleContent;
        public string TitleContent
        {
            get
            {
                return titleContent;
            }

            private set
            {
                SetProperty(ref titleContent, value);
            }
        }

        private ThumbnailItem imageList;
        public ThumbnailItem ImageList
        {
            get
            {
                return imageList;
            }

            set
            {
                SetProperty(ref imageList, value);
            }
        }

        private ThumbnailItem image;
        public ThumbnailItem Image
        {
            get
            {
                return image;
            }

            set
            {
                SetProperty(ref image, value);
            }
        }

        private string date;
        public string Date
        {
            get
            {
                return date;
            }

            set
            {
                SetProperty(ref date, value);
            }
        }

        private string description;
        public string Description
        {
            get
            {
                return description;
            }

            set
            {
                SetProperty(ref description, value);
            }
        }

        private string averagePrice;
        public string AveragePrice
        {
            get
            {
                return averagePrice;
            }

            set
            {
                SetProperty(ref averagePrice, value);
            }
        }

        /// <summary>
        /// Localized text built from AveragePrice: the per-room format for StayIn places and the
        /// per-person format for every other section type.
        /// </summary>
        private string averagePriceDescription;
        public string AveragePriceDescription
        {
            get
            {
                return averagePriceDescription;
            }

            set
            {
                SetProperty(ref averagePriceDescription, value);
            }
        }

        private string address;
        public string Address
        {
            get
            {
                return address;
            }

            set
            {
                SetProperty(ref address, value);
            }
        }

        private string telephone;
        public string Telephone
        {
            get
            {
                return telephone;
            }

            set
            {
                SetProperty(ref telephone, value);
            }
        }

        private string url;
        public string Url
        {
            get
            {
                return url;
            }
            set
            {
                SetProperty(ref url, value);
            }
        }

        private bool allowsComments;
        public bool AllowsComments
        {
            get
            {
                return allowsComments;
            }

            set
            {
                SetProperty(ref allowsComments, value);
            }
        }

        private InetGecoUserItem ambassadorUser;
        public InetGecoUserItem AmbassadorUser
        {
            get
            {
                return ambassadorUser;
            }

            set
            {
                SetProperty(ref ambassadorUser, value);
            }
        }

        private string ambassadorUsername;
        public string AmbassadorUsername
        {
            get
            {
                return ambassadorUsername;
            }

            set
            {
                SetProperty(ref ambassadorUsername, value);
            }
        }

        private string ambassadorCenter;
        public string AmbassadorCenter
        {
            get
            {
                return ambassadorCenter;
            }

            set
            {
                SetProperty(ref ambassadorCenter, value);
            }
        }

        private string ambassadorDescription;
        public string AmbassadorDescription
        {
            get
            {
                return ambassadorDescription;
            }
            set
            {
                SetProperty(ref ambassadorDescription, value);
            }
        }

        private int countComments;
        public int CountComments
        {
            get
            {
                return countComments;
            }

            set
            {
                SetProperty(ref countComments, value);
            }
        }

        /// <summary>
        /// Filled from the first coordinate of the first map in the location field; if either is
        /// absent, the previous value stays.
        /// </summary>
        private CoordinateItem location;
        public CoordinateItem Location
        {
            get
            {
                return location;
            }

            set
            {
                SetProperty(ref location, value);
            }
        }

        /// <summary>
        /// Never null after a Reload with a non-null record, because a missing category list
        /// becomes an empty list.
        /// </summary>
        private IList<string> categoriesId;
        public IList<string> CategoriesId
        {
            get
            {
                return categoriesId;
            }

            set
            {
                SetProperty(ref categoriesId, value);
            }
        }

        /// <summary>
        /// Derived from CategoriesId in Reload before the fields are read; the price branch depends
        /// on it.
        /// </summary>
        private TravelInSectionType travelInSectionType;
        public TravelInSectionType TravelInSectionType
        {
            get
            {
                return travelInSectionType;
            }

            set
            {
                SetProperty(ref travelInSectionType, value);
            }
        }

        /// <summary>
        /// A null place leaves every property at its default, including a null CategoriesId and a
        /// null UserRating.
        /// </summary>
        public TravelInPlaceItem(TravelInPlaceContent place)
        {
            Reload(place);
        }

        public void Reload(TravelInPlaceContent place)
        {
            // A null record does nothing: existing values are kept, not cleared.
            if (place == null)
            {
                return;
            }

            Rating = place.AverageRating;
            TotalVotes = place.CountUserRatings;
            UserRating = new TravelInUserRating(place.UserRating);
            IdPlaceItem = place.ContentId;
            Date = DateTimeExtensions.GetDateTimeString(place.PublishDate);
            TitleContent = place.Content?.Title;
            AllowsComments = place.AllowsComments;
            CountComments = place.CountComments;
            // The empty-list fallback means GetTravelinSectionTypeFromIds and later readers of
            // CategoriesId never receive null here.
            CategoriesId = place.CategoriesId ?? new List<string>();
            TravelInSectionType = TravelInSectionTypeUtils.GetTravelinSectionTypeFromIds(CategoriesId);

            if (place.Content?.ContentFields != null)
            {
                // Fields are handled in list order, and a path seen twice is applied twice, so for
                // plain text fields the later value wins. A null item has a null path and, like an
                // unknown path, matches no case and is skipped.
                foreach (GraphQLModel.ContentField item in place.Content.ContentFields)
                {
                    switch (item?.Path)
                    {
                        case IMAGE_LIST_PATH:
                            GraphQLModel.Media image_list = item?.Media?.FirstOrDefault();
                            if (image_list != null)
                            {
                                // An existing thumbnail is reloaded in place rather than replaced,
                                // so anything holding the ImageList instance keeps the same
                                // object.
                                if (ImageList == null)
                                {
                                    ImageList = new ThumbnailItem(RouterUtils.GetGraphQLUrlImage(image_list.Url));
                                }
                                else
                                {
                                    ImageList.Reload(RouterUtils.GetGraphQLUrlImage(image_list.Url));
                                }
                            }
                            break;
                        case IMAGE_PATH:
                            GraphQLModel.Media image = item?.Media?.FirstOrDefault();
                            if (image != null)
                            {
                                // Same reuse rule as ImageList: the first image_detail field
                                // creates the thumbnail and later ones reload it.
                                if (Image == null)
                                {
                                    Image = new ThumbnailItem(RouterUtils.GetGraphQLUrlImage(image.Url));
                                }
                                else
                                {
                                    Image.Reload(RouterUtils.GetGraphQLUrlImage(image.Url));
                                }
                            }
                            break;
                        case DESCRIPTION_PATH:
                            // Text fields take only the first value. A field with no values sets
                            // the property to null, overwriting any earlier value.
                            Description = item?.Value?.FirstOrDefault();
                            break;
                        case NAME_PATH:
                            Name = item?.Value?.FirstOrDefault();
                            break;
                        case SUBTITLE_PATH:
                            Subtitle = item?.Value?.FirstOrDefault();
                            break;
                        case PRICE_PATH:
                            AveragePrice = item?.Value?.FirstOrDefault();
                            // This comparison relies on TravelInSectionType having been set above
                            // from CategoriesId. For example, a StayIn place with price "80" has
                            // "80" formatted into the per-room resource; a place in any other
                            // section uses the per-person one.
                            if (TravelInSectionType == TravelInSectionType.StayIn)
                            {
                                AveragePriceDescription = string.Format(TextResources.inet_places_average_price_room, AveragePrice);
                            }
                            else
                            {
                                AveragePriceDescription = string.Format(TextResources.inet_places_average_price_person, AveragePrice);
                            }
                            break;
                        case ADDRESS_PATH:
                            Address = item?.Value?.FirstOrDefault();
                            break;
                        case URL_PATH:
                            Url = item?.Value?.FirstOrDefault();
                            break;
                        case TELEPHONE_PATH:
                            Telephone = item?.Value?.FirstOrDefault();
                            break;
                        case PET_FRIENDLY_PATH:
                            // bool.TryParse accepts "true" or "false" in any letter case, with
                            // surrounding whitespace. Anything else, such as "yes", an empty
                            // string or a missing value, leaves the flag unchanged, unlike text
                            // fields, which are reset to null.
                            string pet_friendlyValue = item?.Value?.FirstOrDefault();
                            if (bool.TryParse(pet_friendlyValue, out bool is_pet_friendly))
                            {
                                IsPetFriendly = is_pet_friendly;
                            }
                            break;
                        case VEGAN_PATH:
                            string veganValue = item?.Value?.FirstOrDefault();
                            if (bool.TryParse(veganValue, out bool is_vegan))
                            {
                                IsVegan = is_vegan;
                            }
                            break;
                        case KIDS_PATH:
                            string kidsValue = item?.Value?.FirstOrDefault();
                            if (bool.TryParse(kidsValue, out bool is_kids))
                            {
                                IsKidsFriendly = is_kids;
                            }
                            break;
                        case AMBASSADOR_PATH:
                            // The ambassador field's ContentFields holds groups of fields, and
                            // only the first group is searched. In it, the child whose Path
                            // matches each sub-key supplies its first value; a missing group or
                            // child yields null.
                            AmbassadorUsername = item?.ContentFields?.FirstOrDefault()?.FirstOrDefault(c => c?.Path == AMBASSADOR_USERNAME_PATH)?.Value?.FirstOrDefault();
                            AmbassadorCenter = item?.ContentFields?.FirstOrDefault()?.FirstOrDefault(c => c?.Path == AMBASSADOR_CENTER_PATH)?.Value?.FirstOrDefault();
                            AmbassadorDescription = item?.ContentFields?.FirstOrDefault()?.FirstOrDefault(c => c?.Path == AMBASSADOR_DESCRIPTION_PATH)?.Value?.FirstOrDefault();
                            if (!string.IsNullOrEmpty(AmbassadorUsername))
                            {
                                IsRecommended = true;
                            }
                            // The description is wrapped in literal double quotes, so Great views
                            // becomes "Great views". It is re-read from the field before wrapping
                            // on every Reload, so quotes do not accumulate.
                            if (!string.IsNullOrEmpty(AmbassadorDescription))
                            {
                                AmbassadorDescription = "\"" + AmbassadorDescription + "\"";
                            }
                            break;
                        case PRICE_RANGE_PATH:
                            // The first option of the first selected-options group is used.
                            // TryParse overwrites the local even on failure, but the property is
                            // assigned only on success, so null or unmatched text leaves the range
                            // unchanged.
                            TravelInPriceRange priceRange = TravelInPriceRange.Undefined;
                            if (Enum.TryParse(item?.SelectedOptions?.FirstOrDefault()?.FirstOrDefault(), true, out priceRange))
                            {
                                TravelInPriceRange = priceRange;
                            }
                            break;
                        case LOCATION_PATH:
                            // Null-conditional steps make a missing map or coordinate list yield
                            // null, which leaves Location untouched.
                            GraphQLModel.Coordinate coordinate = item?.Map?.FirstOrDefault()?.Coordinate?.FirstOrDefault();
                            if (coordinate != null)
                            {
                                Location = new CoordinateItem(coordinate.Latitude, coordinate.Longitude);
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Copies only Rating and TotalVotes from the item nested in rating; both rating and its
        /// TravelInPlaceItem must be non-null. UserRating and all other values are left as they
        /// are.
        /// </summary>
        public void UpdateRating(TravelInRatingPlaceItem rating)
        {
            Rating = rating.TravelInPlaceItem.Rating;
            TotalVotes = rating.TravelInPlaceItem.TotalVotes;
        }
    }
}
