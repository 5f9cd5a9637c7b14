/*
 * Wraps a service-layer Landing as a bindable item. Each field is copied through SetProperty so
 * bound views receive change notifications, and the landing's two parallel shortcut lists are
 * zipped into ShortcutItem entries. ToNavigationProperties turns the item into navigation data.
 * Its ShortcutItem overload builds that same data and then replaces the route and title with the
 * chosen shortcut's.
 */
using Brarovo.Solrivik.Service.Model;
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Model;
using System.Linq;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Model
{
    public class LandingItem : ObservableObject
    {
        private string title;
        private string description;
        private string image;
        private string id;
        private string link;
        private IList<ShortcutItem> shortcuts;
        private bool pin;
        private bool orientation;
        private bool external;
        private bool webView;
        private string categoryId;
        private string classTypeId;
        private string titleRequired;
        private string url;

        public string Title
        {
            get => title;
            set => SetProperty(ref title, value);
        }
        public string Description
        {
            get => description;
            set => SetProperty(ref description, value);
        }
        public string Image
        {
            get => image;
            set => SetProperty(ref image, value);
        }
        public string Id
        {
            get => id;
            set => SetProperty(ref id, value);
        }
        public string Link
        {
            get => link;
            set => SetProperty(ref link, value);
        }
        public IList<ShortcutItem> Shortcuts
        {
            get => shortcuts;
            set => SetProperty(ref shortcuts, value);
        }
        public bool Pin
        {
            get => pin;
            set => SetProperty(ref pin, value);
        }
        public bool Orientation
        {
            get => orientation;
            set => SetProperty(ref orientation, value);
        }
        public bool External
        {
            get => external;
            set => SetProperty(ref external, value);
        }
        public bool WebView
        {
            get => webView;
            set => SetProperty(ref webView, value);
        }
        public string CategoryId
        {
            get => categoryId;
            set => SetProperty(ref categoryId, value);
        }
        public string ClassTypeId
        {
            get => classTypeId;
            set => SetProperty(ref classTypeId, value);
        }
        /// <summary>
        /// Computed on every read rather than stored. It is false when Shortcuts is null, which
        /// happens after a null landing, and when the list is empty.
        /// </summary>
        public bool HasShortcut => Shortcuts != null && Shortcuts.Any();

        public string TitleRequired
        {
            get => titleRequired;
            set => SetProperty(ref titleRequired, value);
        }

        public string FriendlyUrl
        {
            get => url;
            set => SetProperty(ref url, value);
        }

        public LandingItem(Landing landing, string friendlyUrl = null)
        {
            // A null landing leaves every property at its default, including a null Shortcuts
            // list.
            if (landing == null)
                return;

            Title = landing.Title;
            Description = landing.Description;
            // Image holds whatever RouterUtils.GetUriFromPath returns for the raw path, not the
            // path itself.
            Image = RouterUtils.GetUriFromPath(landing.Image);
            Id = landing.Id;
            Link = landing.Link;
            Pin = landing.Pin;
            Orientation = landing.Orientation;
            External = landing.External;
            WebView = landing.WebView;
            CategoryId = landing.CategoryId;
            ClassTypeId = landing.ClassTypeId;
            // Created before the shortcut check, so any non-null landing yields a non-null list
            // even when it has no shortcuts.
            Shortcuts = new List<ShortcutItem>();
            TitleRequired = landing.TitleRequired;
            FriendlyUrl = friendlyUrl;
            // The lists are read when either one has entries, so links without titles (or titles
            // without links) still produce shortcuts.
            if (landing.Shortcuts_DirectAccessLink.IsNotNullOrEmpty() || landing.Shortcuts_DirectAccessTitle.IsNotNullOrEmpty())
            {
                // The count is the length of the longer list. For example, 3 links and 2 titles
                // give 3 shortcuts.
                int count = 0;
                if (landing.Shortcuts_DirectAccessLink != null)
                {
                    count = landing.Shortcuts_DirectAccessLink.Count;
                }
                if (landing.Shortcuts_DirectAccessTitle != null && landing.Shortcuts_DirectAccessTitle.Count > count)
                {
                    count = landing.Shortcuts_DirectAccessTitle.Count;

                }
                for (int i = 0; i < count; i++)
                {
                    // A position missing from the shorter list becomes an empty string. In the
                    // 3-link, 2-title example, the third shortcut has title "".
                    Shortcut shortcut = new Shortcut
                    {
                        DirectAccessLink = landing.Shortcuts_DirectAccessLink?.ElementAtOrDefault(i) ?? "",
                        DirectAccessTitle = landing.Shortcuts_DirectAccessTitle?.ElementAtOrDefault(i) ?? "",
                    };

                    // Each shortcut also records the owning landing's Id.
                    Shortcuts.Add(new ShortcutItem(shortcut, landing));
                }
            }
        }

        public NavigationProperties ToNavigationProperties()
        {
            // The parse result is ignored, so a non-numeric or null Id becomes 0. For example,
            // "42" gives 42 and "abc" gives 0.
            long.TryParse(Id, out long id);
            // The two webview flags are exclusive. WebView with External gives an external
            // webview, and WebView alone gives an internal one. When WebView is false both flags
            // are false, whatever External is.
            return new NavigationProperties(this)
            {
                Id = id,
                Title = Title,
                OrientationIsUnlocked = Orientation,
                PinIsRequired = Pin,
                Route = Link,
                IsInternalWebview = WebView && !External,
                IsExternalWebview = WebView && External,
                TryForceBackwardNavigationAction = true,
                TitleRequired = TitleRequired,
                FriendlyUrl = FriendlyUrl
            };
        }

        /// <summary>
        /// Starts from the landing's own properties, so all other settings are kept. A null
        /// shortcutItem sets both Route and Title to null.
        /// </summary>
        public NavigationProperties ToNavigationProperties(ShortcutItem shortcutItem)
        {
            var navProperties = ToNavigationProperties();
            navProperties.Route = shortcutItem?.Link;
            navProperties.Title = shortcutItem?.Title;
            return navProperties;
        }
    }
}
