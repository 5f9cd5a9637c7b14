/*
 * Maps one profile menu entry from JSON: display strings, navigation flags, layout, position and
 * content ids, and a depth. Unlike InetMenuItem, it has no equality, conversion or view state, and
 * several shared fields use different types or keys.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class ProfileMenuElement
    {
        /// <summary>
        /// Kept as a string, while the other flags are bools.
        /// </summary>
        [JsonProperty("private")]
        public string Private { get; set; }
        [JsonProperty("webview")]
        public bool Webview { get; set; }
        [JsonProperty("hidden")]
        public bool Hidden { get; set; }
        [JsonProperty("icon")]
        public long Icon { get; set; }
        [JsonProperty("description")]
        public string Description { get; set; }
        [JsonProperty("title")]
        public string Title { get; set; }
        [JsonProperty("padre")]
        public bool Padre { get; set; }
        [JsonProperty("htmlTitle")]
        public string HtmlTitle { get; set; }
        [JsonProperty("pin")]
        public bool Pin { get; set; }
        [JsonProperty("parentLayoutId")]
        public long ParentLayoutId { get; set; }
        [JsonProperty("id")]
        public long Id { get; set; }
        [JsonProperty("createDate")]
        public string CreateDate { get; set; }
        /// <summary>
        /// The "image" key fills ImageImage.
        /// </summary>
        [JsonProperty("image")]
        public string ImageImage { get; set; }
        [JsonProperty("orientation")]
        public bool Orientation { get; set; }
        [JsonProperty("plid")]
        public long Plid { get; set; }
        [JsonProperty("structureId")]
        public string StructureId { get; set; }
        [JsonProperty("url")]
        public string Url { get; set; }
        [JsonProperty("classTypeId")]
        public string ClassTypeId { get; set; }
        [JsonProperty("external")]
        public bool External { get; set; }
        [JsonProperty("depth")]
        public long Depth { get; set; }
        [JsonProperty("route")]
        public string Route { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        /// <summary>
        /// The "ContentId" key is capitalized, unlike its neighbours.
        /// </summary>
        [JsonProperty("ContentId")]
        public long ContentId { get; set; }
        /// <summary>
        /// Position is long here but int on InetMenuItem.
        /// </summary>
        [JsonProperty("position")]
        public long Position { get; set; }
        [JsonProperty("categoryId")]
        public string CategoryId { get; set; }
    }
}
