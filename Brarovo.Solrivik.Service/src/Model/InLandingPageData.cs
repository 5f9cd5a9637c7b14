/*
 * Combines the pill list, each pill a Landing, with the single InLandingData record read from the
 * "landing" key.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class InLandingPageData
    {
        [JsonProperty("pills")]
        public IList<Landing> Pills { get; set; }

        [JsonProperty("landing")]
        public InLandingData LandingData { get; set; }

    }
}
