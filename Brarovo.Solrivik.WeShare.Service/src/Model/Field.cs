/*
 * Describes a field definition. The JSON key iconPath maps to Image, and filterable maps to
 * IsFilterable.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.WeShare.Service.Model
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
        /// Non-nullable, so a missing filterable key leaves this false.
        /// </summary>
        [JsonProperty("filterable")]
        public bool IsFilterable { get; set; }
        [JsonProperty("iconPath")]
        public string Image { get; set; }
        [JsonProperty("options")]
        public IEnumerable<Option> Options { get; set; }
    }
}
