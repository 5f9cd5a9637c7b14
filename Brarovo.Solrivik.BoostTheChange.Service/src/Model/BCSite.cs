/*
 * Site language data from GetSiteLanguages: the id, the default language and the language list,
 * which arrives under the singular "language" key.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class BCSite
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("defaultLanguage")]
        public string DefaultLanguage { get; set; }

        [JsonProperty("language")]
        public IList<string> Languages { get; set; }
    }
}
