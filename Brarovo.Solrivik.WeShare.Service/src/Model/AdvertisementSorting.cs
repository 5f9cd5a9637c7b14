/*
 * Names a field to sort on and an order string, both fixed by the constructor, as with
 * ("creationDate", "DESC") in the paging factories.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.WeShare.Service.Model
{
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
