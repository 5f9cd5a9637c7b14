/*
 * Payload shape for creating content. ContentInput carries the structure, status and default
 * language plus one version. The version's fields form a tree of ContentFieldInputBase subclasses:
 * plain fields with optional child fields, groups that hold lists of field lists, and an empty
 * type with no added members. Null values, selected options and media info are left out of the
 * JSON.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Model
{
    #region ContentInput

    public class ContentInput
    {
        [JsonProperty("structureId")]
        public string StructureId { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("defaultLanguage")]
        public string DefaultLanguage { get; set; }

        [JsonProperty("version")]
        public ContentVersionInput Version { get; set; }
    }

    public class ContentVersionInput
    {
        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("language")]
        public string Language { get; set; }

        /// <summary>
        /// The converter is typed on ContentFieldInputEmpty, and the same converter is applied to
        /// every contentFields collection in this file.
        /// </summary>
        [JsonProperty("contentFields")]
        [JsonConverter(typeof(IEnumerableIgnoreTypeConverter<ContentFieldInputEmpty>))]
        public IEnumerable<ContentFieldInputBase> ContentFields { get; set; }
    }
    #endregion
    
    #region ContentFieldInput

    public abstract class ContentFieldInputBase
    {
        [JsonProperty("path")]
        public string Path { get; set; }

        [JsonProperty("inputType")]
        public string Type { get; set; }

        /// <summary>
        /// With NullValueHandling.Ignore, a null "value" is left out of the JSON entirely instead
        /// of being written as null.
        /// </summary>
        [JsonProperty("value", NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<string> Values { get; set; }

        [JsonProperty("selectedOptions", NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<IEnumerable<string>> SelectedOptions { get; set; }

        [JsonProperty("mediaInfo", NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<ContentFieldMediaInfoInput> MediaInfo { get; set; }
    }

    /// <summary>
    /// Adds nothing to the base; it serves as the type argument for the collection converters.
    /// </summary>
    public class ContentFieldInputEmpty : ContentFieldInputBase
    {

    }

    public class ContentFieldGroupInput : ContentFieldInputBase
    {
        /// <summary>
        /// A sequence of sequences: each inner sequence is one set of child fields, one level
        /// deeper than ContentFieldInput.ContentFields.
        /// </summary>
        [JsonProperty("contentFields", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(IEnumerableIgnoreTypeConverter<ContentFieldInputEmpty>))]
        public IEnumerable<IEnumerable<ContentFieldInputBase>> ContentFields { get; set; }
    }

    public class ContentFieldInput : ContentFieldInputBase
    {
        [JsonProperty("contentFields", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(IEnumerableIgnoreTypeConverter<ContentFieldInputEmpty>))]
        public IEnumerable<ContentFieldInputBase> ContentFields { get; set; }
    }

    /// <summary>
    /// FilePath is marked JsonIgnore, so only Id reaches the serialized JSON.
    /// </summary>
    public class ContentFieldMediaInfoInput
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        // Only if uploading a new file
        [JsonIgnore]
        public string FilePath { get; set; }
    }
    #endregion
}
