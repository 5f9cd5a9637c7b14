/*
 * Binds the public site's page content: section lists for about-us, news and career, a main menu
 * and a footer menu, and one image string for article bodies. Menus nest through SubMenu, so a
 * menu tree of any depth deserializes into the same PublicMenu type.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class PublicContent
    {
        [JsonProperty("aboutus")]
        public IList<PublicSection> AboutUs { get; set; }
        [JsonProperty("news")]
        public IList<PublicSection> News { get; set; }
        [JsonProperty("career")]
        public IList<PublicSection> Career { get; set; }
        [JsonProperty("menu")]
        public IList<PublicMenu> Menu { get; set; }
        [JsonProperty("footerMenu")]
        public IList<PublicMenu> FooterMenu { get; set; }
        [JsonProperty("imageListBodyArticle")]
        public string ImageListBodyArticle { get; set; }
    }

    public class PublicMenu
    {
        [JsonProperty("title")]
        public string Title { get; set; }
        [JsonProperty("route")]
        public string Route { get; set; }
        /// <summary>
        /// Stays null when the key is absent, so a leaf may carry null rather than an empty list.
        /// </summary>
        [JsonProperty("submenu")]
        public IList<PublicMenu> SubMenu { get; set; }
    }

    public class PublicSection
    {
        [JsonProperty("title")]
        public string Title { get; set; }
        [JsonProperty("subtitle")]
        public string Subtitle { get; set; }
        [JsonProperty("image")]
        public string Image { get; set; }
        /// <summary>
        /// Kept as the raw JSON string; no date parsing happens here.
        /// </summary>
        [JsonProperty("date")]
        public string Date { get; set; }
        [JsonProperty("route")]
        public string Route { get; set; }
        /// <summary>
        /// False both when the key is missing and when it is explicitly false.
        /// </summary>
        [JsonProperty("hasClearBackground")]
        public bool HasClearBackground { get; set; }
    }

}
