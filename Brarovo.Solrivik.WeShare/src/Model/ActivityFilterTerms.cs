/*
 * Groups the criteria of one activity search in a single object: the field filter lists, keywords,
 * attendee count, distance range, subcategory keys, origin place and its search text, an online
 * flag and languages. The constructor assigns each argument to its property as it is, so lists and
 * arrays stay shared with the caller.
 */
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.WeShare.Service.Model;

namespace Brarovo.Solrivik.WeShare.Model
{
    public class ActivityFilterTerms
    {
        public IList<AdvertisementFieldFilter> FilterList { get; set; }
        public IList<AdvertisementFieldFilter> AdditionalFilterList { get; set; }
        public string KeysWords { get; set; }
        public int AttendesNumber { get; set; }
        public double DistanceRange { get; set; }
        public string[] SubcategoryKeys { get; set; }

        public Place OriginalPlace { get; set; }
        public string OriginSearchText { get; set; }

        public bool IsOnlineActivity { get; set; }

        public string[] Languages { get; set; }

        /// <summary>
        /// The optional arguments default to null or false, so AdditionalFilterList, OriginalPlace,
        /// Languages and OriginSearchText stay null unless the caller passes them.
        /// </summary>
        public ActivityFilterTerms(List<AdvertisementFieldFilter> filters, string keyWords, double distanceRange, int attendesNumber, string[] subcategoryKeys, List<AdvertisementFieldFilter> additionalFilters = null, Place OriginalPlace = null, bool isOnline = false, string[] languages = null, string originSearchText = null)
        {
            FilterList = filters;
            KeysWords = keyWords;
            DistanceRange = distanceRange;
            AttendesNumber = attendesNumber;
            AdditionalFilterList = additionalFilters;
            SubcategoryKeys = subcategoryKeys;
            this.OriginalPlace = OriginalPlace;
            IsOnlineActivity = isOnline;
            Languages = languages;
            OriginSearchText = originSearchText;
        }
    }
}
