/*
 * Builds the start, limit and sorting part of an advertisement page request. Values change only
 * through the constructors, the static factories, or the page helpers that move Start.
 */
using Brarovo.Solrivik.Comun.Utils;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Tablon.Service.Model
{
    public class AdvertisementPageRequest
    {
        [JsonProperty("start")]
        public int Start { get; private set; }

        [JsonProperty("limit")]
        public int Limit { get; private set; }

        [JsonProperty("sorting")]
        public AdvertisementSorting[] Sorting { get; private set; }

        /// <summary>
        /// Starts at zero and takes the limit from GenericUtils.GetPageSize().
        /// </summary>
        public AdvertisementPageRequest()
        {
            Start = 0;
            Limit = GenericUtils.GetPageSize();
        }

        public AdvertisementPageRequest(int start, int limit)
        {
            Start = start;
            Limit = limit;
        }

        /// <summary>
        /// The object initializer can set the private Sorting setter because it runs inside the
        /// class. Without one of these factories, Sorting stays null.
        /// </summary>
        public static AdvertisementPageRequest CreateWithSorting(AdvertisementSorting[] sorting)
        {
            return new AdvertisementPageRequest()
            {
                Sorting = sorting
            };
        }

        public static AdvertisementPageRequest CreateWithSorting(int start, int limit, AdvertisementSorting[] sorting)
        {
            return new AdvertisementPageRequest(start, limit)
            {
                Sorting = sorting
            };
        }

        /// <summary>
        /// Adds one to Start, so after a reset followed by two calls Start is 2; Limit does not
        /// change.
        /// </summary>
        public void IncrementPage()
        {
            Start += 1;
        }

        /// <summary>
        /// Sets Start back to zero and keeps Limit and Sorting as they are.
        /// </summary>
        public void ResetPage()
        {
            Start = 0;
        }
    }

    /// <summary>
    /// One sort criterion, a field name and an order string, both fixed at construction.
    /// </summary>
    public class AdvertisementSorting
    {
        [JsonProperty("name")]
        public string Name { get; private set; }

        [JsonProperty("order")]
        public string Order { get; private set; }

        public AdvertisementSorting(string name, string order)
        {
            Name = name;
            Order = order;
        }
    }

}
