/*
 * Serves menus for a settable site: a page tree, the flat menu items, the top menu, submenus by
 * parent id, a profile menu, and pages by request or by friendly URL. The menu and the profile
 * menu each have an asynchronous read and a synchronous one.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Service
{
    public interface IInetGecoMenuService
    {
        string SiteID { get; set; }

        Task<PageTree> GetMenuTree(MenuRequest request, ServiceConfiguration serviceConfiguration);

        Task<List<InetMenu>> GetMenuItems();

        /// <summary>
        /// Synchronous counterpart of GetMenu, taking no parameters.
        /// </summary>
        IEnumerable<InetMenu> GetMenuCached();

        /// <summary>
        /// The optional list lets a caller pass menu items it already has, such as the result of
        /// GetMenuItems.
        /// </summary>
        Task<IEnumerable<InetMenu>> GetMenu(List<InetMenu> allMenu = null);

        Task<IEnumerable<InetMenu>> GetSubmenu(string parentId, bool invalidateCache);

        Task<IEnumerable<InetMenu>> GetProfileMenuAsync();

        IEnumerable<InetMenu> GetProfileMenuCached();

        Task<TreePage> GetPageAsync(PageRequest request, ServiceConfiguration serviceConfiguration);

        Task<Pages> GetPageByFriendlyUrlAsync(PageByFriendlyUrlRequest request, ServiceConfiguration serviceConfiguration);
    }
}
