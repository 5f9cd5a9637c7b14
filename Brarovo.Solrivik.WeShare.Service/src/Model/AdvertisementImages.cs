/*
 * Groups an advertisement's image list with an optional mainIndex value, each bound to its JSON
 * key.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brarovo.Solrivik.WeShare.Service.Model
{
    public class AdvertisementImages
    {
        [JsonProperty("collection")]
        public IList<string> Collection { get; set; }

        [JsonProperty("mainIndex")]
        public int? MainIndex { get; set; }
    }

}
