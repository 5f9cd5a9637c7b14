/*
 * JSON models for a page tree. PageTree wraps a root Tree, and TreePage nests to any depth through
 * its children.
 */
namespace Brarovo.Solrivik.InStories.Service.Model
{
    using Newtonsoft.Json;
    using System.Collections.Generic;
    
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

        /// <summary>
        /// In both Tree and TreePage the JSON key children fills Items, and in TreePage the key
        /// pageId fills Id.
        /// </summary>
        [JsonProperty("children")]
        public IList<TreePage> Items { get; set; }
    }

    public class TreePage
    {
        [JsonProperty("pageId")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("path")]
        public string Path { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }

        [JsonProperty("pageType")]
        public string PageType { get; set; }

        /// <summary>
        /// Hidden is a plain bool, so it reads false when the JSON omits it.
        /// </summary>
        [JsonProperty("hidden")]
        public bool Hidden { get; set; }

        [JsonProperty("children")]
        public IList<TreePage> Items { get; set; }
    }
}
