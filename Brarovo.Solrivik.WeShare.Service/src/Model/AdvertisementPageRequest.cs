/*
 * Describes one page of an advertisement query: a start value, a limit and an optional sort order.
 * Its values change only through the constructors, the CreateWithSorting factories and
 * IncrementPage and ResetPage, which AdvertisementsPaging calls from NextPage and ResetPaging.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.WeShare.Service.Model
{
	public class AdvertisementPageRequest
	{
        [JsonProperty("start")]
        public int Start { get; private set; }
        [JsonProperty("limit")]
        public int Limit { get; private set; }
        [JsonProperty("sorting")]
        public AdvertisementSorting[] Sorting { get; private set; }

        public AdvertisementPageRequest()
        {
            Start = 0;
            // The default limit is taken from GenericUtils.GetPageSize.
            Limit = Brarovo.Solrivik.Comun.Utils.GenericUtils.GetPageSize();
        }

        public AdvertisementPageRequest(int start, int limit)
        {
            Start = start;
            Limit = limit;
        }

        /// <summary>
        /// Goes through the default constructor, so the page starts at 0 with the configured page
        /// size.
        /// </summary>
        public static AdvertisementPageRequest CreateWithSorting(AdvertisementSorting[] sorting)
        {
            return new AdvertisementPageRequest { Sorting = sorting};
        }

        public static AdvertisementPageRequest CreateWithSorting(int start, int limit, AdvertisementSorting[] sorting)
        {
            return new AdvertisementPageRequest(start, limit) { Sorting = sorting };
        }

        /// <summary>
        /// Start moves by one, so 0 becomes 1; it is not advanced by Limit.
        /// </summary>
        public void IncrementPage()
        {
            Start++;
        }

        public void ResetPage()
        {
            Start = 0;
        }
    }
}
