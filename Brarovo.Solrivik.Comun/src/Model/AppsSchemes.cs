/*
 * Pairs a scheme string with iOS and Android store strings, read and written by Newtonsoft.Json
 * under the keys in the attributes.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Comun.Model
{
    public class AppsSchemes
    {
        [JsonProperty("scheme")]
        public string Scheme { get; set; }
        [JsonProperty("storeiOS")]
        public string StoreiOS { get; set; }
        [JsonProperty("storeAndroid")]
        public string StoreAndroid { get; set; }

        public AppsSchemes() { }
        /// <summary>
        /// Parameters share the property names, so each assignment needs this.
        /// </summary>
        public AppsSchemes(string Scheme, string StoreiOS, string StoreAndroid)
        {
            this.Scheme = Scheme;
            this.StoreiOS = StoreiOS;
            this.StoreAndroid = StoreAndroid;
        }
    }
}
