/*
 * Settings menu entry whose Url setter remembers the first URL it was given. The constructor marks
 * an entry as external and webview when its route is an external URL.
 */
namespace Brarovo.Solrivik.InStories.Service.Model
{    
    using Brarovo.Solrivik.Comun.Model;
    using Brarovo.Solrivik.Comun.Utils;
    using Newtonsoft.Json;

    public class InetGecoSettingMenuElement : ObservableObject
    {
        [JsonProperty("webview")]
        public bool Webview { get; set; }

        [JsonProperty("external")]
        public bool External { get; set; }

        /// <summary>
        /// url holds the current value. OriginalUrl is a public field that keeps the first
        /// non-empty URL assigned through Url.
        /// </summary>
        private string url;
        public string OriginalUrl;

        [JsonProperty("url")]
        public string Url
        {
            get
            {
                return this.url;
            }

            set
            {
                // OriginalUrl is replaced only while it is null or empty, or when the new value
                // equals it. For example, setting "a" stores "a" in both fields; then setting "b"
                // changes only url; setting "a" again leaves both at "a". Once OriginalUrl is
                // non-empty, value must not be null, because Equals is called on it.
                if(string.IsNullOrEmpty(this.OriginalUrl) || value.Equals(OriginalUrl))
                {
                    this.OriginalUrl = value;
                }

                this.url = value;
            }
        }

        [JsonProperty("routeMobile")]
        public string Route { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        public InetGecoSettingMenuElement(string id, string name, string route)        
        {
            this.Id = id;
            this.Name = name;
            this.Route = route;

            // Webview and External are set only for a non-null route that
            // RouterUtils.IsExternalURL accepts. Otherwise they keep their default false.
            if (route != null && RouterUtils.IsExternalURL(route))
            {
                this.Webview = true;
                this.External = true;
            }
        }
    }
}
