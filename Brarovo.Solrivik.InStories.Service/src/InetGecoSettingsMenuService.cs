/*
 * Builds the settings menu from a page tree. GetMenuTree fetches the tree with GetAsync using the
 * caller's configuration. GetInStoriesSettingsMenu keeps the visible items only when the tree's
 * root page id equals the menuPageId from the InStories configuration. All requests carry the
 * single InStories site header.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.InStories.Service.Model;
using Brarovo.Solrivik.InStories.Service.Request;

namespace Brarovo.Solrivik.InStories.Service
{
    public class InetGecoSettingsMenuService : InStoriesBaseServiceQL, IInetGecoSettingsMenuService
    {
        private readonly string PAGE_TREE_NODE = "pageTree";
        private readonly string CONTENT = "CONTENT";

        public Task<PageTree> GetMenuTree(SettingsMenuRequest request, ServiceConfiguration serviceConfiguration)
        {
            // Uses GetAsync rather than PostAsync, reading the "pageTree" node with the
            // configuration supplied by the caller.
            return GetAsync<PageTree>(request, PAGE_TREE_NODE, serviceConfiguration);
        }

        public async Task<IEnumerable<InetGecoSettingMenuElement>> GetInStoriesSettingsMenu(bool invalidateCache)
        {
            List<InetGecoSettingMenuElement> menuItems = new List<InetGecoSettingMenuElement>();
            // Toast retries are on and modal retries are off for the menu fetch.
            PageTree pageTree = await GetMenuTree(new SettingsMenuRequest(), new ServiceConfiguration
            {
                RetryToast = true,
                RetryModal = false
            });

            // A null tree or a tree with no items yields an empty list, never null.
            if (pageTree != null && pageTree.Tree.Items.Count > 0)
            {
                string menuPageId = ConfigurationFacade.Configuration.InStories["menuPageId"].ToString();
                // If the root page id does not match the configured menu page id, every item is
                // dropped and the list is empty.
                if (pageTree.Tree.PageId.Equals(menuPageId))
                {
                    foreach (var item in pageTree.Tree.Items)
                    {
                        if (!item.Hidden)
                        {
                            // Items whose PageType equals "CONTENT" link to their Path, and all
                            // others link to their Url.
                            var menuElement = new InetGecoSettingMenuElement(item.Id, item.Name, item.PageType.Equals(CONTENT) ? item.Path : item.Url);
                            menuItems.Add(menuElement);
                        }
                    }
                }
            }

            return menuItems;
        }

        protected override IDictionary<string, string> GetServiceHeaders()
        {
            // Replaces the stored headers with only the InStories site header.
            return new Dictionary<string, string>
            {
                { SiteHeadersGlobals.Name, SiteHeadersGlobals.InstoriesValue }
            };
        }
    }
}
