/*
 * Models categories as the server sends them. Category holds the basic data and its child
 * categories. CategoryDetail adds the fields an advertisement in that category can carry and its
 * allowed subcategories, and the field classes describe each field's type, options and icon.
 * Display names are TranslatedText values, resolved to the current language on demand.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Tablon.Service.Model
{

    /// <summary>
    /// Represents a complete `category` object
    /// </summary>
    public class Category
    {
        [JsonProperty("activated")]
        public bool? Activated { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("inGroup")]
        public bool? InGroup { get; set; }

        [JsonProperty("largeIconData")]
        public string LargeIconData { get; set; }

        [JsonProperty("largeIconPath")]
        public string LargeIconPath { get; set; }

        /// <summary>
        /// Kept as a string; no parsing or unit is applied here.
        /// </summary>
        [JsonProperty("maxExpiryTime")]
        public string MaxExpiryTime { get; set; }

        [JsonProperty("name")]
        public TranslatedText Name { get; set; }

        /// <summary>
        /// List of child categories
        /// </summary>
        [JsonProperty("categories")]
        public IEnumerable<Category> Categories { get; set; }

        #region Custom properties
        /// <summary>
        /// Resolved through TranslatedText.ToString, so it reflects the current language each time
        /// it is read, and it is null when Name is null.
        /// </summary>
        public string TranslatedName
        {
            get { return Name?.ToString(); }
        }

        #endregion
    }

    #region Category Detail
    /// <summary>
    /// Represents a `category` object with full data
    /// i.e. containing a list of fields and a list of subcategories
    /// </summary>
    public class CategoryDetail : Category
    {
        /// <summary>
        /// List of fields of this category
        /// </summary>
        [JsonProperty("fields")]
        public IEnumerable<CategoryField> Fields { get; set; }

        /// <summary>
        /// List of allowed subcategories
        /// </summary>
        [JsonProperty("subcategories")]
        public IEnumerable<AdvertisementSubcategory> Subcategories { get; set; }
    }
    #endregion

    #region Category Field
    public class CategoryField
    {

        /// <summary>
        /// Gives the field type names as plain strings; nothing here checks that Type holds one of
        /// them.
        /// </summary>
        public static class FieldType
        {
            public const string TEXT = "TEXT";
            public const string NUMBER = "NUMBER";
            public const string COMBO = "COMBO";
            public const string CHECK = "CHECK";
            public const string MULTIPLE = "MULTIPLE";
        }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("name")]
        public TranslatedText Name { get; set; }

        [JsonProperty("required")]
        public bool? Required { get; set; }

        [JsonProperty("filterable")]
        public bool? Filterable { get; set; }

        /// <summary>
        /// The choices for a field, when the server sends any.
        /// </summary>
        [JsonProperty("options")]
        public IEnumerable<CategoryFieldOption> Options { get; set; }

        [JsonProperty("iconPath")]
        public string IconPath { get; set; }

        [JsonProperty("iconData")]
        public object IconData { get; set; }
    }

    public class CategoryFieldOption
    {
        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("name")]
        public TranslatedText Name { get; set; }
    }
   #endregion

    /// <summary>
    /// Has a separate shape from CategoryDetail: its fields are the Field class, read under the
    /// JSON key "fields" into the Filters property, and its subcategories are plain Option items.
    /// </summary>
    public class CategoryFields
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public TranslatedText Name { get; set; }

        [JsonProperty("fields")]
        public IList<Field> Filters { get; set; }

        [JsonProperty("subcategories")]
        public IEnumerable<Option> Subcategories { get; set; }

    }
}
