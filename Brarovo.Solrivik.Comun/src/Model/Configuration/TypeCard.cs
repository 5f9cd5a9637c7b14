using Newtonsoft.Json;

namespace Brarovo.Solrivik.Comun.Model.Configuration
{
    /// <summary>
    /// Show is held as text, as received, not as a bool.
    /// </summary>
    public class TypeCard
    {
        /// <summary>
        /// The name.
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// The show.
        /// </summary>
        [JsonProperty("show")]
        public string Show { get; set; }
    }
}
