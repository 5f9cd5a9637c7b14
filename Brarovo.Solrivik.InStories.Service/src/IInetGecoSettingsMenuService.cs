/*
 * Declares one call that fetches the settings menu elements, with a required flag asking for cache
 * invalidation.
 */
namespace Brarovo.Solrivik.InStories.Service
{
    using Brarovo.Solrivik.InStories.Service.Model;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface IInetGecoSettingsMenuService
    {
        Task<IEnumerable<InetGecoSettingMenuElement>> GetInStoriesSettingsMenu(bool invalidateCache);
    }
}
