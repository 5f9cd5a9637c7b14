/*
 * Describes one landing link: label, route and icon strings, plus the external, orientation, pin
 * and web view flags that InetMenuItem also carries.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class InLandingLinkGroup
    {
        [JsonProperty("headerLinkLabel")]
        public string LinkLabel { get; set; }

        [JsonProperty("headerLinkRoute")]
        public string LinkRoute { get; set; }

        [JsonProperty("headerLinkIcon")]
        public string LinkIcon { get; set; }

        [JsonProperty("headerLinkExternal")]
        public bool LinkExternal { get; set; }

        /// <summary>
        /// Each flag deserializes as false when its key is missing.
        /// </summary>
        [JsonProperty("headerLinkOrientation")]
        public bool LinkOrientation { get; set; }


        [JsonProperty("headerLinkPin")]
        public bool LinkPin { get; set; }

        [JsonProperty("headerLinkWebView")]
        public bool LinkWebview { get; set; }

    }
}
