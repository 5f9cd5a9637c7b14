/*
 * Describes a category field as the Characteristic and CategoryFields classes receive it: type,
 * key, name, icon and options.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Tablon.Service.Model
{
    public class Field
    {
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("name")]
        public TranslatedText Name { get; set; }

        /// <summary>
        /// Non-nullable, so a missing "filterable" key reads as false.
        /// </summary>
        [JsonProperty("filterable")]
        public Boolean IsFilterable { get; set; }

        /// <summary>
        /// Filled from the "iconPath" key.
        /// </summary>
        [JsonProperty("iconPath")]
        public string Image { get; set; }

        [JsonProperty("options")]
        public IEnumerable<Option> Options { get; set; }
    }
}
