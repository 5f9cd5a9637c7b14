using Newtonsoft.Json;

namespace Brarovo.Solrivik.Comun.Model.Configuration
{
    /// <summary>
    /// Ids is held as one string, as received, not parsed into a list.
    /// </summary>
    public class PublicBrand
    {
        /// <summary>
        /// The name.
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// The ids.
        /// </summary>
        [JsonProperty("ids")]
        public string Ids { get; set; }
    }
}
