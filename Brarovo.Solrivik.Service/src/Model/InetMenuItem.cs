/*
 * Represents one menu entry read from JSON and shown in the UI. The JSON-mapped properties are
 * plain storage, while IconUrl, LayerOpacity and IsVisible are view state written through the base
 * SetProperty helper. ToNavigationProperties turns the entry into navigation settings, and ToJson
 * writes it back out. Equality compares a fixed subset of fields, and the hash comes from Id
 * alone.
 */
using System;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class InetMenuItem : ObservableObject, IEquatable<InetMenuItem>
    {
        [JsonProperty("orientation")]
        public bool Orientation { get; set; }

        [JsonProperty("webview")]
        public bool Webview { get; set; }

        [JsonProperty("plid")]
        public long Plid { get; set; }

        [JsonProperty("hidden")]
        public bool Hidden { get; set; }

        [JsonProperty("icon")]
        public long Icon { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }

        [JsonProperty("route")]
        public string Route { get; set; }

        [JsonProperty("htmlTitle")]
        public string HtmlTitle { get; set; }

        [JsonProperty("pin")]
        public bool Pin { get; set; }

        [JsonProperty("parentLayoutId")]
        public long ParentLayoutId { set; get; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("position")]
        public int Position { get; set; }

        [JsonProperty("description")]
        public string Description { set; get; }

        [JsonProperty("external")]
        public bool External { get; set; }

        private string image;
        [JsonProperty("image")]
        public string Image
        {
            get { return image; }
            set { image = value; }
        }

        [JsonProperty("classTypeId")]
        public string ClassTypeId { get; set; }

        [JsonProperty("categoryId")]
        public string CategotyId { get; set; }

        [JsonProperty("titleRequired")]
        public string TitleRequired { get; set; }


        public InetMenuItem()
        {
            // Newtonsoft runs this before it fills the properties, so Description keeps this text
            // when the JSON lacks "description".
            Description = "Descripción de prueba";
        }

        public string UrlImage
        {
            // Recomputed through RouterUtils from the current Image on every read; nothing is
            // cached.
            get { return RouterUtils.GetUriFromPath(this.Image); }
        }

        private string iconUrl;
        public string IconUrl
        {
            get { return iconUrl; }
            set { this.SetProperty(ref iconUrl, value); }
        }

        private double layerOpacity;
        public double LayerOpacity
        {
            get { return layerOpacity; }
            set { this.SetProperty(ref layerOpacity, value); }
        }

        /// <summary>
        /// Items start visible, and layerOpacity starts at 0.
        /// </summary>
        private bool isVisible = true;
        public bool IsVisible
        {
            get { return isVisible; }
            set { this.SetProperty(ref isVisible, value); }
        }

        public bool IsFictitious { get; set; }

        public string ToJson()
        {
            // Also writes UrlImage and the view-state properties under their C# names, since they
            // have no JsonProperty or JsonIgnore attribute.
            return JsonConvert.SerializeObject(this);
        }

        public NavigationProperties ToNavigationProperties()
        {
            // The initializer runs after the constructor, so these values win. InternalTitle takes
            // Title while Title takes Name. Webview true with External true gives
            // IsExternalWebview; Webview true with External false gives IsInternalWebview; Webview
            // false leaves both false.
            return new NavigationProperties(this)
            {
                Id = this.Id,
                InternalTitle = this.Title,
                PinIsRequired = this.Pin,
                OrientationIsUnlocked = this.Orientation,
                Route = this.Route,
                Title = this.Name,
                IsInternalWebview = this.Webview && !this.External,
                IsExternalWebview = this.Webview && this.External,
                TitleRequired = this.TitleRequired
            };
        }

        public bool Equals(InetMenuItem other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Title, Description, Image, Hidden and the view state do not count. Strings compare
            // ordinally, and two nulls match.
            return
                this.Id == other.Id &&
                Route == other.Route &&
                Name == other.Name &&
                Icon == other.Icon &&
                Url == other.Url &&
                Orientation == other.Orientation &&
                Webview == other.Webview &&
                Pin == other.Pin &&
                External == other.External;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requires the exact runtime type, so a subclass instance never equals a plain
            // InetMenuItem through this overload.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((InetMenuItem)obj);
        }

        public override int GetHashCode()
        {
            // Stays consistent with Equals because equal items share Id. Changing Id after the
            // item is added to a hash set leaves it in its old bucket.
            return Id.GetHashCode();
        }
    }
}
