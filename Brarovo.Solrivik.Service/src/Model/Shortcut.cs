/*
 * Pairs one shortcut link with its title, using the same keys that Landing reads as lists.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class Shortcut
    {
        [JsonProperty("shortcutLink")]
        public string DirectAccessLink { get; set; }

        [JsonProperty("shortcutTitle")]
        public string DirectAccessTitle { get; set; }
    }
}
