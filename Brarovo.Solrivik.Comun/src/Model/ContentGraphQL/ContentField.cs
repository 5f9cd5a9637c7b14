/*
 * Newtonsoft.Json model of one content field; fields nest recursively, and each field holds groups
 * of child fields.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Comun.Model.ContentGraphQL
{
    public class ContentField
    {
        [JsonProperty("path")]
        public string Path { get; set; }

        [JsonProperty("value")]
        public IEnumerable<string> Value { get; set; }

        [JsonProperty("selectedOptions")]
        public IEnumerable<IEnumerable<string>> SelectedOptions { get; set; }

        [JsonProperty("css")]
        public string Css { get; set; }

        /// <summary>
        /// A list of groups, where each group is a list of child fields of the same type.
        /// </summary>
        [JsonProperty("contentFields")]
        public IEnumerable<IEnumerable<ContentField>> ContentFields { get; set; }
    }
}
