/*
 * Exposes the menu service's in-stories settings menu. InitializeAsync makes the call with true
 * and returns only a plain Task. GetSettingsAsync makes it with false and returns the menu
 * elements.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Brarovo.Solrivik.Service.Services;
using Brarovo.Solrivik.Service.Model;


namespace Brarovo.Solrivik.InStories.Services
{
    public class MenuSettingsService : IMenuSettingsService
    {
        readonly IMenuService menuService = DependencyService.Get<IMenuService>();

        public Task InitializeAsync()
        {
            return menuService.GetInStoriesSettingsMenu(true);
        }

        public Task<IEnumerable<SettingMenuElement>> GetSettingsAsync()
        {
            return menuService.GetInStoriesSettingsMenu(false);
        }
    }
}
