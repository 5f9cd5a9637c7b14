/*
 * Newtonsoft.Json models for a form definition, a content item wrapping a form's version, and an
 * image option that selector fields list.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

using Brarovo.Solrivik.Comun.Utils;

using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Service.Model
{
    public class Form
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("oneAnswerPerUser")]
        public bool OneAnswerPerUser { get; set; }
        /// <summary>
        /// Bound from "iCanAnswer" and kept separate from OneAnswerPerUser; nothing here combines
        /// the two flags.
        /// </summary>
        [JsonProperty("iCanAnswer")]
        public bool CanAnswer { get; set; }
        [JsonProperty("literalButton")]
        public string LiteralButton { get; set; }
        [JsonProperty("confirmation")]
        public string Confirmation { get; set; }
        /// <summary>
        /// The serializer cannot create the abstract StructureFieldBase, so this converter is given
        /// the "__typename" discriminator key and the three concrete field types to build each
        /// element.
        /// </summary>
        [JsonProperty("structureFields")]
        [JsonConverter(typeof(JsonPropertyToTypeConverter), new object[] { "__typename", new Type[] { typeof(StructureField), typeof(StructureFieldSelector), typeof(StructureFieldGroup) } })]
        public IEnumerable<StructureFieldBase> StructureFields { get; set; }
    }

    public class FormContent
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("contentVersionScope")]
        public ContentGraphQL.Content Content { get; set; }
    }

    /// <summary>
    /// Used by StructureFieldSelector.Images, which binds the "selImages" array.
    /// </summary>
    public class FormImage
    {
        [JsonProperty("key")]
        public string Key { get; set; }
        [JsonProperty("text")]
        public string Text { get; set; }
        [JsonProperty("media")]
        public Media Media { get; set; }
    }
}
