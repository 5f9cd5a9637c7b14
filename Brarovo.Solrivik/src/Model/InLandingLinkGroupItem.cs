/*
 * Wraps a link group record from the service layer as a bindable item and turns it into navigation
 * settings. Each property raises change notifications through SetProperty. The constructor copies
 * the label, route and flags, and turns the icon path into a URI only when one is given. It then
 * raises a change for HasIcon, because that computed property has no setter of its own to announce
 * it. ToNavigationProperties reads the stored values to build the settings used to open the link.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    public class InLandingLinkGroupItem : ObservableObject
    {
        public string Label
        {
            get => label;
            set => SetProperty(ref label, value);
        }
        private string label;

        public string Route
        {
            get => route;
            set => SetProperty(ref route, value);
        }
        private string route;

        public string Icon
        {
            get => icon;
            set => SetProperty(ref icon, value);
        }
        private string icon;

        public bool IsExternal
        {
            get => isExternal;
            set => SetProperty(ref isExternal, value);
        }
        private bool isExternal;

        public bool AllowOrientation
        {
            get => allowOrientation;
            set => SetProperty(ref allowOrientation, value);
        }
        private bool allowOrientation;

        public bool IsPin
        {
            get => isPin;
            set => SetProperty(ref isPin, value);
        }
        private bool isPin;

        public bool IsWebview
        {
            get => isWebview;
            set => SetProperty(ref isWebview, value);
        }
        private bool isWebview;

        /// <summary>
        /// HasIcon is derived from Icon, so it is false when the group had no icon path or when the
        /// group itself was null.
        /// </summary>
        public bool HasIcon => !string.IsNullOrEmpty(Icon);

        /// <summary>
        /// With a null group the constructor returns at once, leaving every string null and every
        /// flag false.
        /// </summary>
        public InLandingLinkGroupItem(InLandingLinkGroup linkGroup)
        {
            if (linkGroup == null) return;
            Label = linkGroup.LinkLabel;
            Route = linkGroup.LinkRoute;
            if (!string.IsNullOrEmpty(linkGroup.LinkIcon))
            {
                Icon = RouterUtils.GetUriFromPath(linkGroup.LinkIcon);
            }
            IsExternal = linkGroup.LinkExternal;
            AllowOrientation = linkGroup.LinkOrientation;
            IsPin = linkGroup.LinkPin;
            IsWebview = linkGroup.LinkWebview;
            OnPropertyChanged(nameof(HasIcon));
        }

        public NavigationProperties ToNavigationProperties()
        {
            // The webview flags split on IsExternal. With IsWebview true and IsExternal false,
            // only IsInternalWebview is set. With both true, only IsExternalWebview is set. With
            // IsWebview false, neither is set, whatever IsExternal holds.
            return new NavigationProperties(this)
            {
                Title = Label,
                OrientationIsUnlocked = AllowOrientation,
                PinIsRequired = IsPin,
                Route = Route,
                IsInternalWebview = IsWebview && !IsExternal,
                IsExternalWebview = IsWebview && IsExternal,
                TryForceBackwardNavigationAction = true,
            };
        }
    }
}
