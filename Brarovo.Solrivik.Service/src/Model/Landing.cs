/*
 * Maps one landing or pill entry: display strings, a link, the navigation flags also found on
 * InetMenuItem, category and class type ids kept as strings, and the shortcut links and titles as
 * lists.
 */
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Utils;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Service.Model
{
    public class Landing
    {
        [JsonProperty("title_menu")]
        public string Title { set; get; }

        [JsonProperty("description")]
        public string Description { set; get; }

        [JsonProperty("image")]
        public string Image { set; get; }

        [JsonProperty("id")]
        public string Id { set; get; }

        [JsonProperty("link")]
        public string Link { get; set; }

        /// <summary>
        /// Read through SingleOrArrayConverter instead of Newtonsoft's default list handling;
        /// Shortcut reads these same two keys as single strings.
        /// </summary>
        [JsonProperty("shortcutLink")]
        [JsonConverter(typeof(SingleOrArrayConverter<string>))]
        public IList<string> Shortcuts_DirectAccessLink { get; set; }

        [JsonProperty("shortcutTitle")]
        [JsonConverter(typeof(SingleOrArrayConverter<string>))]
        public IList<string> Shortcuts_DirectAccessTitle { get; set; }

        [JsonProperty("pin")]
        public bool Pin { get; set; }

        [JsonProperty("orientation")]
        public bool Orientation { get; set; }

        [JsonProperty("external")]
        public bool External { get; set; }

        [JsonProperty("webView")]
        public bool WebView { get; set; }

        /// <summary>
        /// The category, class type and title keys carry a "_menu" suffix, unlike "titleRequired".
        /// </summary>
        [JsonProperty("categoryId_menu")]
        public string CategoryId { get; set; }

        [JsonProperty("classTypeId_menu")]
        public string ClassTypeId { get; set; }

        [JsonProperty("titleRequired")]
        public string TitleRequired { get; set; }
    }
}
