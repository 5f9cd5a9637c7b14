/*
 * Bundles an AdvertisementRequestFilter, extra filters, a page request and a category name, and
 * serializes them to JSON in GetEscapedString. Because the filter type writes its category as
 * categoryId, this JSON differs from AdvertisementsPaging's even for the same category. NextPage
 * and ResetPaging move the embedded page request, the Get*Path methods return fixed endpoint
 * templates, and the factories build a first page sorted by creationDate descending for a category
 * key resolved through configuration.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Brarovo.Solrivik.WeShare.Service.Model
{
    public class AdvertisementsRequestPaging : ICloneable<AdvertisementsRequestPaging>
    {
        [JsonProperty("filter")]
        public AdvertisementRequestFilter Filter { get; set; }
        /// <summary>
        /// A list of whole request filters stored under the key additionaFieldFilters.
        /// </summary>
        [JsonProperty("additionaFieldFilters")]
        public IList<AdvertisementRequestFilter> AdditionalFilters { get; set; }
        [JsonProperty("pageRequest")]
        public AdvertisementPageRequest PageRequest { get; set; }
        [JsonProperty("categoryName")]
        public string CategoryName { get; set; }


        /// <summary>
        /// These fields have no JsonProperty and are private, so they are not part of the
        /// serialized JSON.
        /// </summary>
        private readonly String ADVERTISEMENTS_ALL = "/api/advertisements?paging={pagingValue}";
        private readonly String REQUESTED_ALL = "/api/books/myBookings?paging={pagingValue}";
        private readonly String PUBLISHED_ADVERTISEMENTS_ALL = "/api/myAdvertisements?paging={pagingValue}";

        public AdvertisementsRequestPaging()
        {
            // Starts at page 0 with the size from GenericUtils.GetPageSize.
            PageRequest = new AdvertisementPageRequest();
        }

        public AdvertisementsRequestPaging(AdvertisementSorting[] sorting)
        {
            // A page built this way also starts at 0 with the default limit, but carries the given
            // sort order.
            PageRequest = AdvertisementPageRequest.CreateWithSorting(sorting);
        }

        public void ResetPaging()
        {
            // Does nothing if PageRequest is null.
            PageRequest?.ResetPage();
        }

        public void NextPage()
        {
            PageRequest?.IncrementPage();
        }

        /// <summary>
        /// Writes the public members as JSON and drops null values, including an unset Sorting.
        /// </summary>
        public string GetEscapedString()
        {
            return
                JsonConvert.SerializeObject(this,
                    new JsonSerializerSettings
                    {
                        NullValueHandling = NullValueHandling.Ignore
                    });
        }

        /// <summary>
        /// Returns the template unchanged, with {pagingValue} still in it.
        /// </summary>
        public virtual String GetPath()
        {
            return ADVERTISEMENTS_ALL;
        }

        public virtual String GetRequestedPath()
        {
            return REQUESTED_ALL;
        }

        public virtual String GetPublishPath()
        {
            return PUBLISHED_ADVERTISEMENTS_ALL;
        }

        /// <summary>
        /// Copies through the SerializeClone extension. The method is virtual so derived types can
        /// supply their own copy.
        /// </summary>
        public virtual AdvertisementsRequestPaging Clone()
        {
            return this.SerializeClone<AdvertisementsRequestPaging>();
        }

        /// <summary>
        /// Forwards the non-generic Clone to the typed one.
        /// </summary>
        object Brarovo.Solrivik.Comun.Utils.ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// The category value comes from the WeShare configuration dictionary keyed by idCategory.
        /// A missing key throws KeyNotFoundException, and a non-dictionary configuration throws
        /// InvalidCastException.
        /// </summary>
        public static AdvertisementsRequestPaging CreatePublishedFilterPage(string idCategory)
        {
            AdvertisementsRequestPaging filter = new AdvertisementsRequestPaging
            {
                Filter = new AdvertisementRequestFilter
                {
                    IdCategory = ((Dictionary<string, object>)ConfigurationFacade.Configuration.WeShare)[idCategory].ToString()
                }
            };
            // Sorts on creationDate, newest first.
            var sorting = new[] { new AdvertisementSorting("creationDate", "DESC") };

            // Overwrites the constructor's unsorted page request with a sorted one at start 0.
            filter.PageRequest = AdvertisementPageRequest.CreateWithSorting(sorting);

            return filter;
        }

        /// <summary>
        /// Same as CreatePublishedFilterPage, with the filter also limited to userId.
        /// </summary>
        public static AdvertisementsRequestPaging CreateRequestedFilterPage(string userId, string idCategory)
        {
            AdvertisementsRequestPaging filter = new AdvertisementsRequestPaging
            {
                Filter = new AdvertisementRequestFilter
                {
                    IdCategory = ((Dictionary<string, object>)ConfigurationFacade.Configuration.WeShare)[idCategory].ToString(),
                    UserId = userId
                }
            };
            var sorting = new[] { new AdvertisementSorting("creationDate", "DESC") };

            filter.PageRequest = AdvertisementPageRequest.CreateWithSorting(sorting);

            return filter;
        }
    }
}
