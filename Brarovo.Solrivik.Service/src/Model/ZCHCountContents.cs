/*
 * Holds a single content count, which reads 0 when "countContents" is absent.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class ZCHCountContents
    {
        [JsonProperty(PropertyName = "countContents")]
        public int CountContents { get; set; }
    }
}
