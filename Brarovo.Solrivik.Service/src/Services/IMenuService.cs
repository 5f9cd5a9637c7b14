/*
 * Declares menu reads. GetMenuCached returns menu items synchronously, while the three
 * task-returning methods each require an explicit invalidateCache flag, for the main, profile and
 * settings menus.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Service.Services
{
    public interface IMenuService
    {
        IEnumerable<InetMenuItem> GetMenuCached();
        Task<IEnumerable<InetMenuItem>> GetMenu(bool invalidateCache);
        Task<IEnumerable<ProfileMenuElement>> GetProfileMenu(bool invalidateCache);
        Task<IEnumerable<SettingMenuElement>> GetInStoriesSettingsMenu(bool invalidateCache);
    }
}
