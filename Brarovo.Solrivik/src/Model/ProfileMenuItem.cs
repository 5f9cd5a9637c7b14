/*
 * A node of the profile menu, filled from a service menu element, that also carries its place in a
 * tree. The factory links nodes through AddChildren, which sets each child's Parent.
 * ToNavigationProperties turns a node into the settings used to open its screen. Only IsExpanded
 * and Url raise change notifications.
 */
using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    public class ProfileMenuItem : ObservableObject
    {
        private bool isExpanded;
        private string url;

        public long Id { get; set; }

        public long ParentId { get; set; }

        public bool IsWebView { get; set; }

        public string Name { get; set; }

        public string Title { get; set; }

        public bool RequiredPin { get; set; }

        public bool OrientationIsUnlocked { get; set; }

        public string Route { get; set; }

        public bool External { get; set; }

        public long Depth { get; set; }

        /// <summary>
        /// Parent is set only by the parent's AddChildren, so top-level nodes keep null and IsChild
        /// returns false for them.
        /// </summary>
        public ProfileMenuItem Parent { get; protected set; }

        /// <summary>
        /// This returns the same backing list cast to a read-only view, so children added later
        /// through AddChildren show up in it.
        /// </summary>
        public IReadOnlyList<ProfileMenuItem> Children => (IReadOnlyList<ProfileMenuItem>)children;

        public bool IsExpanded
        {
            get => isExpanded;
            set => SetProperty(ref isExpanded, value, nameof(IsExpanded));
        }

        public string Url
        {
            get => url;
            set => SetProperty(ref url, value, nameof(Url));
        }

        private IList<ProfileMenuItem> children = new List<ProfileMenuItem>();

        public ProfileMenuItem()
        {
        }

        /// <summary>
        /// A null element leaves every value at its default, for example Id 0 and ParentId 0.
        /// </summary>
        public ProfileMenuItem(ProfileMenuElement profileMenuElement)
        {
            if (profileMenuElement == null)
            {
                return;
            }

            Id = profileMenuElement.Id;
            // ParentId comes from ParentLayoutId, and the factory groups nodes by it to find each
            // node's parent.
            ParentId = profileMenuElement.ParentLayoutId;
            IsWebView = profileMenuElement.Webview;
            Name = profileMenuElement.Name;
            Title = profileMenuElement.HtmlTitle;
            RequiredPin = profileMenuElement.Pin;
            OrientationIsUnlocked = profileMenuElement.Orientation;
            Route = profileMenuElement.Route;
            External = profileMenuElement.External;
            Depth = profileMenuElement.Depth;
            Url = profileMenuElement.Url;
        }

        public bool IsChild()
        {
            return Parent != null;
        }

        public bool ContainsChildren()
        {
            return Children != null && Children.Any();
        }

        /// <summary>
        /// Children are appended and null entries skipped, so passing the same list twice adds each
        /// child twice.
        /// </summary>
        public void AddChildren(IList<ProfileMenuItem> profileMenuItems)
        {
            if (profileMenuItems == null)
            {
                return;
            }

            foreach (var child in profileMenuItems.Where(p => p != null))
            {
                child.Parent = this;
                children.Add(child);
            }
        }

        /// <summary>
        /// Each direct child's flag is flipped on its own, so an expanded child collapses while a
        /// collapsed one expands. Grandchildren are left unchanged.
        /// </summary>
        public void AlternateExpandChildren()
        {
            foreach (var menuChild in Children)
            {
                menuChild.IsExpanded = !menuChild.IsExpanded;
            }
        }

        public NavigationProperties ToNavigationProperties()
        {
            // Name becomes the navigation Title and Title becomes InternalTitle. A webview node
            // opens externally only when External is true, and a node that is not a webview sets
            // neither webview flag.
            return new NavigationProperties(this)
            {
                Id = Id,
                InternalTitle = Title,
                PinIsRequired = RequiredPin,
                OrientationIsUnlocked = OrientationIsUnlocked,
                Route = Route,
                Title = Name,
                IsInternalWebview = IsWebView && !External,
                IsExternalWebview = IsWebView && External,
                TryForceBackwardNavigationAction = true
            };
        }
    }
}
