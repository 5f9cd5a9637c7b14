/*
 * Bundles an AdvertisementFilter, extra filters, a page request and a category name into one
 * object that is serialized to JSON by GetEscapedString. NextPage and ResetPaging move the
 * embedded page request between calls. The Get*Path methods return fixed endpoint templates, and
 * the static factories build a first page for a category looked up in configuration, sorted by
 * creationDate descending. Clone copies the whole object through SerializeClone.
 */
using System;
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.WeShare.Service.Model
{
	public class AdvertisementsPaging: ICloneable<AdvertisementsPaging>
	{
        [JsonProperty("filter")]
        public AdvertisementFilter Filter { get; set; }
        /// <summary>
        /// A list of whole filters, though the JSON key matches the one used for field filter
        /// groups inside AdvertisementFilter.
        /// </summary>
        [JsonProperty("additionaFieldFilters")]
        public IList<AdvertisementFilter> AdditionalFilters { get; set; }
        [JsonProperty("pageRequest")]
        public AdvertisementPageRequest PageRequest { get; set; }
        [JsonProperty("categoryName")]
        public string CategoryName { get; set; }
        
              
        /// <summary>
        /// These private fields carry no JsonProperty, so Json.NET leaves them out of
        /// GetEscapedString's output.
        /// </summary>
        private readonly String ADVERTISEMENTS_ALL = "/api/advertisements?paging={pagingValue}";
        private readonly String REQUESTED_ALL = "/api/books/myBookings?paging={pagingValue}";
        private readonly String PUBLISHED_ADVERTISEMENTS_ALL = "/api/myAdvertisements?paging={pagingValue}";

        public AdvertisementsPaging()
        {
            // Every instance starts with a page request at start 0 and the default page size.
            PageRequest = new AdvertisementPageRequest();
        }

        public AdvertisementsPaging(AdvertisementSorting[] sorting)
        {
            PageRequest = AdvertisementPageRequest.CreateWithSorting(sorting);
        }

        public void ResetPaging()
        {
            // The null check makes this do nothing if PageRequest was set to null.
            PageRequest?.ResetPage();
        }

        public void NextPage()
        {
            PageRequest?.IncrementPage();
        }

        /// <summary>
        /// Serializes this object's public members and skips nulls, so unset filter fields and a
        /// null Sorting array are left out of the JSON.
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
        /// The literal {pagingValue} placeholder stays in the returned string; nothing here fills
        /// it.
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
        /// Virtual and routed through the SerializeClone extension so subclasses can return their
        /// own copy.
        /// </summary>
        public virtual AdvertisementsPaging Clone()
        {
            return this.SerializeClone<AdvertisementsPaging>();
        }

        /// <summary>
        /// The non-generic interface member forwards to the typed Clone, so an override is used
        /// from either entry point.
        /// </summary>
        object Brarovo.Solrivik.Comun.Utils.ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Looks up idCategory as a key in the WeShare configuration dictionary and stores the
        /// value's text as the filter category. A key that is not present throws
        /// KeyNotFoundException, and a configuration value that is not a Dictionary&lt;string,
        /// object&gt; throws InvalidCastException.
        /// </summary>
        public static AdvertisementsPaging CreatePublishedFilterPage(string idCategory)
        {
            AdvertisementsPaging filter = new AdvertisementsPaging
            {
                Filter = new AdvertisementFilter
                {
                    IdCategory = ((Dictionary<string, object>)ConfigurationFacade.Configuration.WeShare)[idCategory].ToString()
                }
            };
            // Newest first: sorts on creationDate in DESC order.
            var sorting = new[] { new AdvertisementSorting("creationDate", "DESC") };
             
            // Replaces the page request built by the constructor with one that carries the sort,
            // still at start 0 with the default limit.
            filter.PageRequest = AdvertisementPageRequest.CreateWithSorting(sorting);

            return filter;
        }     
        
        /// <summary>
        /// Builds the same first page as CreatePublishedFilterPage, but also restricts the filter
        /// to userId.
        /// </summary>
        public static AdvertisementsPaging CreateRequestedFilterPage(string userId, string idCategory)
        {
            AdvertisementsPaging filter = new AdvertisementsPaging
            {
                Filter = new AdvertisementFilter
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
