/*
 * Holds a name in several locales as key/value pairs and picks the one that matches the default
 * locale.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Linq;

namespace Brarovo.Solrivik.Service.Model.ContentGraphQL
{
    public class CategoryTranslatable
    {
        [JsonProperty(PropertyName = "value")]
        public IEnumerable<TranslatableValue> Values { get; set; }

        [JsonProperty(PropertyName = "defaultLocale")]
        public string DefaultLocale { get; set; }

        /// <summary>
        /// Returns the Value of the first entry whose Key equals DefaultLocale exactly, or null
        /// when Values is null or nothing matches. For example, keys "es" and "en" with
        /// DefaultLocale "en" yield the "en" value.
        /// </summary>
        public string GetDefaultName()
        {
            return this.Values?.FirstOrDefault(x => x.Key == DefaultLocale)?.Value;
        }
    }

    public class TranslatableValue
    {
        [JsonProperty(PropertyName = "value")]
        public string Value { get; set; }

        [JsonProperty(PropertyName = "key")]
        public string Key { get; set; }
    }
}
