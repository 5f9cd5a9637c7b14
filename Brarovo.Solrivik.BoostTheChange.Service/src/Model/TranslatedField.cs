/*
 * Holds a field's per-locale string values and its default locale, and resolves the value for that
 * locale.
 */
using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class TranslatedField
    {
        [JsonProperty("value")]
        public IEnumerable<TranslatableValue> Values { get; set; }

        [JsonProperty("defaultLocale")]
        public string DefaultLocale { get; set; }

        /// <summary>
        /// Returns the first value whose key equals DefaultLocale by ordinal comparison; keys en
        /// and es with default es give the es value. Null Values or no match gives null.
        /// </summary>
        public string GetDefaultName()
        {
            return Values?.FirstOrDefault(x => x.Key == DefaultLocale)?.Value;
        }
    }

    public class TranslatableValue
    {
        [JsonProperty("value")]
        public string Value { get; set; }

        [JsonProperty("key")]
        public string Key { get; set; }
    }
}
