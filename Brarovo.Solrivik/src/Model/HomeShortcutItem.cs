/*
 * Builds one home-screen shortcut from a content record whose fields are keyed by path strings,
 * then turns it into navigation settings. Reload walks the record's content fields and copies the
 * first value of each recognized path into the bindable Title and ImageUrl properties or into the
 * private route and flag fields. ToNavigationProperties later reads those fields back. Reload
 * overwrites only the paths that are present, so a value missing from a later record keeps what an
 * earlier call stored.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using System.Linq;

namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// Class <see cref="HomeShortcutItem"/>.
    /// </summary>
    /// <seealso cref="ObservableObject" />
    public class HomeShortcutItem : ObservableObject
    {
        /// <summary>
        /// Reload's switch matches these path keys exactly and case-sensitively, and skips a field
        /// with any other path.
        /// </summary>
        private const string TITLE_PATH = "title";
        private const string IMAGE_PATH = "image";
        private const string ROUTE_PATH = "route";
        private const string EXTERNAL_WEB_PATH = "is-external-web";

        private const string ALLOW_ORIENTATION_PATH = "allows-orientation-changes";
        private const string REQUIRE_PIN_PATH = "requires-pin";

        /// <summary>
        /// Gets the title.
        /// </summary>
        public string Title { get => title; private set => SetProperty(ref title, value); }
        private string title;

        /// <summary>
        /// Gets the image URL.
        /// </summary>
        public string ImageUrl { get => imageUrl; private set => SetProperty(ref imageUrl, value); }
        private string imageUrl;

        private string route;
        private bool isExternalWeb;
        private bool allowOrientationChanges;
        private bool requirePin;

        /// <summary>
        /// Initializes a new instance of the <see cref="HomeShortcutItem"/> class.
        /// </summary>
        public HomeShortcutItem()
        {
        }

        public HomeShortcutItem(Service.Model.HomeShortcut homeShortcut) => Reload(homeShortcut);

        public void Reload(Service.Model.HomeShortcut homeShortcut)
        {
            if (homeShortcut == null)
            {
                return;
            }

            // A missing Content or field list yields an empty sequence instead of an exception,
            // and fields without a path are dropped before the switch. If a path repeats, the
            // later field wins.
            var fields = homeShortcut.Content?.ContentFields?.Where(c => !string.IsNullOrEmpty(c?.Path)) ?? Enumerable.Empty<ContentField>();

            foreach (ContentField contentField in fields)
            {
                switch (contentField?.Path)
                {
                    case TITLE_PATH:
                        Title = contentField?.Value?.FirstOrDefault();
                        break;
                    case IMAGE_PATH:
                        Media imageMedia = contentField?.Media?.FirstOrDefault();
                        // With no media, the image URL is cleared to an empty string rather than
                        // kept at its old value.
                        ImageUrl = imageMedia != null ? RouterUtils.GetGraphQLUrlImage(imageMedia.Url) : string.Empty;
                        break;
                    case ROUTE_PATH:
                        route = contentField?.Value?.FirstOrDefault();
                        break;
                    case EXTERNAL_WEB_PATH:
                        // A flag is set only when the first value is exactly "true"; "True", an
                        // empty list or a null value all give false.
                        isExternalWeb = contentField?.Value?.FirstOrDefault() == "true";
                        break;

                    case ALLOW_ORIENTATION_PATH:
                        allowOrientationChanges = contentField?.Value?.FirstOrDefault() == "true";
                        break;
                    case REQUIRE_PIN_PATH:
                        requirePin = contentField?.Value?.FirstOrDefault() == "true";
                        break;
                }
            }
        }

        /// <summary>
        /// The two webview flags never both come out true. When isExternalWeb is set,
        /// IsExternalWebview is true and IsInternalWebview false; otherwise IsInternalWebview
        /// follows RouterUtils.IsExternalURL(route).
        /// </summary>
        public NavigationProperties ToNavigationProperties() => new NavigationProperties(this)
        {
            Route = route,
            IsExternalWebview = isExternalWeb,
            IsInternalWebview = !isExternalWeb && RouterUtils.IsExternalURL(route),
            PinIsRequired = requirePin,
            OrientationIsUnlocked = allowOrientationChanges,
            Title = Title
        };
    }
}
