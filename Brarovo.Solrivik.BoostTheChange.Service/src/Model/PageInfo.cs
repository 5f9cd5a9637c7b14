/*
 * Holds the total element count for paged results, which is 0 when the key is absent.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class PageInfo
    {
        [JsonProperty("totalElements")]
        public int TotalElements { get; set; }
    }
}
