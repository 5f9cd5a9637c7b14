/*
 * Newtonsoft.Json models for form field definitions and submitted answers. StructureFieldBase
 * holds the name, path, repeatable and required flags and the current values. Plain fields,
 * selectors and groups extend it. A group nests further fields through the same "__typename"-keyed
 * converter that Form uses, so the field tree can have any depth. UserFormResponse binds its
 * "contentFields" array straight into selectors, and the id-node types carry response identifiers.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Model
{
    public class StructureField : StructureFieldBase
    {
        [JsonProperty("type")]
        public string Type { get; set; }
        [JsonProperty("multilineText")]
        public bool MultilineText { get; set; }
    }

    public abstract class StructureFieldBase
    {
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("path")]
        public string Path { get; set; }
        [JsonProperty("repeatable")]
        public bool Repeatable { get; set; }
        [JsonProperty("required")]
        public bool Required { get; set; }
        [JsonProperty("value")]
        public IEnumerable<string> Value { get; set; }
    }

    public class StructureFieldGroup : StructureFieldBase
    {
        /// <summary>
        /// Recursive: a group's children may themselves be groups, built with the same
        /// discriminator and type list.
        /// </summary>
        [JsonProperty("structureFields")]
        [JsonConverter(typeof(JsonPropertyToTypeConverter), new object[] { "__typename", new Type[] { typeof(StructureField), typeof(StructureFieldSelector), typeof(StructureFieldGroup) } })]
        public IEnumerable<StructureFieldBase> StructureFields { get; set; }
    }

    public class StructureFieldSelector : StructureFieldBase
    {
        [JsonProperty("multiple")]
        public bool Multiple { get; set; }

        [JsonProperty("isRadioButton")]
        public bool IsRadioButton { get; set; }

        [JsonProperty("withImages")]
        public bool WithImages { get; set; }

        /// <summary>
        /// Options bind as key/value pairs, so Newtonsoft expects each element as an object with
        /// Key and Value properties.
        /// </summary>
        [JsonProperty("selOptions")]
        public IEnumerable<KeyValuePair<string, string>> Options { get; set; }

        [JsonProperty("selImages")]
        public IEnumerable<FormImage> Images { get; set; }

        /// <summary>
        /// Each inner sequence holds one set of selected options; the shape matches
        /// ContentFieldInputBase.SelectedOptions on the input side.
        /// </summary>
        [JsonProperty("selectedOptions")]
        public IEnumerable<IEnumerable<string>> SelectedOptions { get; set; }
    }

    public class UserFormIdResponseNodes
    {
        [JsonProperty("nodes")]
        public IEnumerable<UserFormIdResponse> Nodes { get; set; }
    }

    public class UserFormIdResponse
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("currentId")]
        public string CurrentId { get; set; }
    }

    public class UserFormResponse
    {
        [JsonProperty("contentFields")]
        public IEnumerable<StructureFieldSelector> StructureFields { get; set; }
    }
}
