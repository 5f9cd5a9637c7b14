/*
 * Combines a filter, a page request and a category name into one request object and serializes it
 * to JSON for an advertisements endpoint. Subclasses change only the endpoint path and the type
 * produced by cloning. Callers move through pages with NextPage and ResetPaging, and
 * CreateServiceConfiguration picks retry behaviour from the current Start.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Tablon.Service.Model
{
    public class AdvertisementsPaging : ICloneable<AdvertisementsPaging>
    {
        /// <summary>
        /// The path keeps a {pagingValue} placeholder, and nothing in this class fills it in.
        /// </summary>
        private readonly string ADVERTISEMENTS_ALL = "/api/advertisements?paging={pagingValue}";

        [JsonProperty("filter")]
        public AdvertisementFilter Filter { get; set; }

        [JsonProperty("pageRequest")]
        public AdvertisementPageRequest PageRequest { get; set; }

        [JsonProperty("categoryName")]
        public string CategoryName { get; set; }

        /// <summary>
        /// Every instance starts with a default page request, so the paging helpers have an object
        /// to act on.
        /// </summary>
        public AdvertisementsPaging()
        {
            PageRequest = new AdvertisementPageRequest();
        }

        /// <summary>
        /// Builds the home-page variant with the country taken from LocalizeService.GetLocale(),
        /// and with the filter's language set by its own constructor.
        /// </summary>
        public static AdvertisementsHomePaging CreateHomePaging()
        {
            return new AdvertisementsHomePaging()
            {
                Filter = new AdvertisementFilter
                {
                    IdCountry = LocalizeService.GetLocale()
                },
                PageRequest = new AdvertisementPageRequest()
            };
        }

        /// <summary>
        /// The null-conditional calls do nothing when PageRequest has been set to null.
        /// </summary>
        public void ResetPaging()
        {
            PageRequest?.ResetPage();
        }

        public void NextPage()
        {
            PageRequest?.IncrementPage();
        }

        /// <summary>
        /// Null members are dropped, so a filter with no price bounds carries no priceFrom or
        /// priceTo keys.
        /// </summary>
        public string GetEscapedString()
        {
            return JsonConvert.SerializeObject(this, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
        }

        public virtual string GetPath()
        {
            return ADVERTISEMENTS_ALL;
        }

        /// <summary>
        /// Each subclass overrides this with its own type argument, so a copy keeps the subclass
        /// and with it the path that GetPath returns.
        /// </summary>
        public virtual AdvertisementsPaging Clone()
        {
            return (this as object).SerializeClone<AdvertisementsPaging>();
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Only requests past the first page (Start &gt; 0) get a configuration, with toast retry
        /// on and modal retry off. Start 0, or a null PageRequest, returns null.
        /// </summary>
        public ServiceConfiguration CreateServiceConfiguration()
        {
            if (PageRequest?.Start > 0) return new ServiceConfiguration()
            {
                RetryModal = false,
                RetryToast = true
            };
            return null;
        }
    }

    /// <summary>
    /// Differs from the base only in its path and in the type used for cloning.
    /// </summary>
    public class AdvertisementsHomePaging : AdvertisementsPaging
    {
        private readonly string ADVERTISEMENTS_HOME = "/api/advertisements/homePaginated?paging={pagingValue}";


        public override string GetPath()
        {
            return ADVERTISEMENTS_HOME;
        }

        public override AdvertisementsPaging Clone()
        {
            return (this as object).SerializeClone<AdvertisementsHomePaging>();
        }
    }

    /// <summary>
    /// Sends the same paging payload to the current user's advertisements path.
    /// </summary>
    public class AdvertisementsUserPaging : AdvertisementsPaging
    {
        private readonly string ADVERTISEMENTS_USER = "/api/myAdvertisements?paging={pagingValue}";

        public override string GetPath()
        {
            return ADVERTISEMENTS_USER;
        }

        public override AdvertisementsPaging Clone()
        {
            return (this as object).SerializeClone<AdvertisementsUserPaging>();
        }
    }
}
