using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// A page opened from a menu item, so the menu can mark that item while the page is shown.
    /// </summary>
    public interface IMenuTracker
    {
        void SetMenuItem(InetMenuItem menuItem);

        InetMenuItem GetMenuItem();
    }
}
