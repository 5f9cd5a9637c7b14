/*
 * Maps a page menu tree from JSON: a root Tree and nested TreePage nodes, both of which read their
 * children from the "children" key, with options, an icon and a page type on each node. Pages
 * holds a flat list of nodes instead.
 */
using Brarovo.Solrivik.Comun.Utils;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Service.Model
{
    public class Icon
    {
        [JsonProperty("url")]
        public string Url { get; set; }
    }

    public class Option
    {
        [JsonProperty("key")]
        public string Key { get; set; }
        [JsonProperty("value")]
        public string Value { get; set; }
    }

    public class Pages
    {
        [JsonProperty("nodes")]
        public IEnumerable<TreePage> TreePages { get; set; }
    }

    public class PageTree
    {
        [JsonProperty("tree")]
        public Tree Tree { get; set; }
    }

    public class Tree
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("pageId")]
        public string PageId { get; set; }

        [JsonProperty("children")]
        public IList<TreePage> Items { get; set; }
    }

    public class TreePage
    {
        /// <summary>
        /// Id reads the JSON key "pageId", the same key that Tree exposes as PageId.
        /// </summary>
        [JsonProperty("pageId")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("path")]
        public string Path { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }

        [JsonProperty("pageType")]
        public MenuPageType PageType { get; set; }

        [JsonProperty("hidden")]
        public bool Hidden { get; set; }

        [JsonProperty("options")]
        public List<Option> Options { get; set; }

        [JsonProperty("imageMedia")]
        public Icon Icon { get; set; }

        [JsonProperty("children")]
        public IList<TreePage> Items { get; set; }

        /// <summary>
        /// A null Items makes the comparison null, which counts as false, so both a missing child
        /// list and an empty one give false.
        /// </summary>
        [JsonIgnore]
        public bool HasChildren => Items?.Count > 0;
    }
}
