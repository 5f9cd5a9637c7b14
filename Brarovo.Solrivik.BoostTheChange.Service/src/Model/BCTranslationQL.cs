/*
 * One entry from GetTranslationAsync: a content path and the list of translated fields for it.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class BCTranslationQL
    {
        [JsonProperty("path")]
        public string Path { get; set; }

        [JsonProperty("translation")]
        public IList<TranslatedField> Translation { get; set; }
    }
}
