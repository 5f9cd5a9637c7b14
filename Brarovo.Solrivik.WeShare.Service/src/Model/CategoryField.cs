/*
 * Describes one field of a category: its type string, key, translated name, nullable required and
 * filterable flags, options, and icon. The nested FieldType class lists string values that Type
 * can be compared with, but nothing here limits Type to them.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.WeShare.Service.Model
{
    public class CategoryField
    {
        [JsonProperty("type")] public string Type { get; set; }

        [JsonProperty("key")] public string Key { get; set; }

        [JsonProperty("name")] public TranslatedText Name { get; set; }

        [JsonProperty("required")] public bool? Required { get; set; }

        [JsonProperty("filterable")] public bool? Filterable { get; set; }

        [JsonProperty("options")] public IEnumerable<CategoryFieldOption> Options { get; set; }

        [JsonProperty("iconPath")] public string IconPath { get; set; }

        /// <summary>
        /// An untyped object, so the icon data keeps whatever shape Json.NET produced for it.
        /// </summary>
        [JsonProperty("iconData")] public object IconData { get; set; }

        /// <summary>
        /// Comparisons with these constants are exact, case-sensitive string matches.
        /// </summary>
        public static class FieldType
        {
            public const string TEXT = "TEXT";
            public const string NUMBER = "NUMBER";
            public const string COMBO = "COMBO";
            public const string CHECK = "CHECK";
            public const string MULTIPLE = "MULTIPLE";
        }
    }
}
