/*
 * Smaller site view than BCSite: only the id and the language list under "language", with no
 * default language.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class BCSiteInfo
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("language")]
        public IList<string> Languages { get; set; }
    }
}
