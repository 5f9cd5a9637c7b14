/*
 * Builds the app's navigation menu from a GraphQL-style page tree and keeps a copy in preferences
 * under MENU_CACHE. GetMenuItems fetches the tree through GetMenuTree and converts up to four
 * levels of visible pages into nested InetMenu lists. When the fetch is empty or fails, it falls
 * back to the cached list. GetMenu rewrites each item's route, then replaces the cache only when
 * the new list differs from it. GetSubmenu and the profile helpers then look up a node's children
 * in that list. GetServiceHeaders picks the site header and optional admin-scope header for this
 * service's requests.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Globals;
using static Brarovo.Solrivik.Comun.Utils.Facades;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Services;

namespace Brarovo.Solrivik.Service
{
	public class InetGecoMenuService : BaseQLService, IInetGecoMenuService
	{
        /// <summary>
        /// Node names handed to PostAsync to select which part of the response is deserialized:
        /// "page" for a single TreePage, "pages" for friendly-URL lookups and "pageTree" for the
        /// full menu tree.
        /// </summary>
        private readonly string PAGE_NODE = "page";
        private readonly string PAGES_NODE = "pages";
        private readonly string PAGE_TREE_NODE = "pageTree";

        /// <summary>
        /// Read once, when the type is first used; it is the InetGecoId of the top-level menu entry
        /// whose children form the profile menu.
        /// </summary>
        private static readonly string MenuProfilePageId = (string)ConfigurationFacade.Configuration.General["menuProfilePageId"];
        public string SiteID { get; set; }

		public Task<PageTree> GetMenuTree(MenuRequest request, ServiceConfiguration serviceConfiguration)
		{
			return PostAsync<PageTree>(request, PAGE_TREE_NODE, serviceConfiguration);
		}

        /// <summary>
        /// Each level repeats the same mapping. A hidden node is skipped together with its whole
        /// subtree. The route is Path for NativeXamarin pages and Url for every other page type.
        /// The fourth level gets a null submenu.
        /// </summary>
        public async Task<List<InetMenu>> GetMenuItems()
		{
            try
            {
                List<InetMenu> menuItems = new List<InetMenu> { };

                MenuRequest request = new MenuRequest { };
                ServiceConfiguration serviceConfiguration = new ServiceConfiguration { RetryToast = true, RetryModal = false };
                PageTree pageTreeResult = await GetMenuTree(request, serviceConfiguration);
                // A null or empty tree is treated like a failed fetch, so the last cached menu is
                // returned instead of an empty one.
                if (pageTreeResult?.Tree?.Items != null && pageTreeResult.Tree.Items.Count > 0) 
				{
					// Franchisees and the general app use different root pages. If the returned
					// tree's root is not the expected one, the loops are skipped and an empty list
					// is returned, not the cache.
					String generalMenuPage = (Globals.IsFranchisee ? ConfigurationFacade.Configuration.Franchisees["menuPageId"].ToString() : ConfigurationFacade.Configuration.General["menuPageId"].ToString());
                    if (pageTreeResult.Tree.PageId.Equals(generalMenuPage))
					{
                        foreach (TreePage menu in pageTreeResult.Tree.Items)
                        {
                            if (!menu.Hidden)
                            {
                                List<InetMenu> submenu1 = new List<InetMenu>();
                                foreach (TreePage submenu in menu.Items)
                                {
                                    if (!submenu.Hidden)
                                    {
                                        List<InetMenu> submenu2 = new List<InetMenu>();
                                        foreach (TreePage subsubmenu in submenu.Items)
                                        {
                                            if (!subsubmenu.Hidden)
                                            {
                                                List<InetMenu> submenu3 = new List<InetMenu>();
                                                foreach (TreePage subsubsubmenu in subsubmenu.Items)
                                                {
                                                    if(!subsubsubmenu.Hidden)
                                                    {
                                                        InetMenu subitemmenu = new InetMenu(subsubsubmenu.Id, subsubsubmenu.Name, subsubsubmenu.PageType.Equals(MenuPageType.NativeXamarin) ? subsubsubmenu.Path : subsubsubmenu.Url, null, subsubsubmenu.Options, subsubsubmenu.Icon?.Url, subsubsubmenu.PageType, subsubsubmenu.HasChildren);
                                                        submenu3.Add(subitemmenu);
                                                    }
                                                }
                                                InetMenu subitemsubmenu = new InetMenu(subsubmenu.Id, subsubmenu.Name, subsubmenu.PageType.Equals(MenuPageType.NativeXamarin) ? subsubmenu.Path : subsubmenu.Url, submenu3, subsubmenu.Options, subsubmenu.Icon?.Url, subsubmenu.PageType, subsubmenu.HasChildren);
                                                submenu2.Add(subitemsubmenu);
                                            }
                                        }
                                        InetMenu itemsubmenu = new InetMenu(submenu.Id, submenu.Name, submenu.PageType.Equals(MenuPageType.NativeXamarin) ? submenu.Path : submenu.Url, submenu2, submenu.Options, submenu.Icon?.Url, submenu.PageType, submenu.HasChildren);
                                        submenu1.Add(itemsubmenu);
                                    }
                                }
                                InetMenu itemmenu = new InetMenu(menu.Id, menu.Name, menu.PageType.Equals(MenuPageType.NativeXamarin) ? menu.Path : menu.Url, submenu1, menu.Options, menu.Icon?.Url, menu.PageType, menu.HasChildren);
                                menuItems.Add(itemmenu);
                            }
                        }
					}
                    return menuItems;
                }
				else
				{
					return PreferencesServiceFacade.GetKey<List<InetMenu>>(PreferencesServiceFacade.Enviroment, PreferencesKeys.MENU_CACHE);
                }
			}
			catch (Exception)
            {
                return PreferencesServiceFacade.GetKey<List<InetMenu>>(PreferencesServiceFacade.Enviroment, PreferencesKeys.MENU_CACHE);
            }
        }

        public IEnumerable<InetMenu> GetMenuCached()
        {
            if (!PreferencesServiceFacade.ContainsKey(PreferencesServiceFacade.Enviroment, PreferencesKeys.MENU_CACHE))
            {
                return new List<InetMenu>();
            }

            return PreferencesServiceFacade.GetKey<IEnumerable<InetMenu>>(PreferencesServiceFacade.Enviroment, PreferencesKeys.MENU_CACHE);
        }

        /// <summary>
        /// With a null argument, the menu is fetched first. With a non-null argument, no await is
        /// reached, so the whole body runs synchronously before the returned task completes.
        /// </summary>
        public async Task<IEnumerable<InetMenu>> GetMenu(List<InetMenu> allMenu = null)
        {
            try
            {
                var time = Stopwatch.GetTimestamp();

                // The cache is read before the loop rewrites the items, so the comparison below
                // sets the freshly rewritten list against what was stored on an earlier call.
                List<InetMenu> cachedMenu = (List<InetMenu>)GetMenuCached();

                if (allMenu == null)
                {
                    allMenu = await GetMenuItems();
                }

                foreach (InetMenu menuItem in allMenu)
                {
                    // A route such as "/priority/home" marks the item as priority. Removing
                    // "/priority/" gives "home", which becomes "/home". An external URL left after
                    // the removal is kept as it is, without a leading slash.
                    if (menuItem.Route.Contains("/priority"))
                    {
                        menuItem.Priority = true;
                        var newMenu = menuItem.Route.Replace("/priority/", "");
                        if (RouterUtils.IsExternalURL(newMenu))
                        {
                            menuItem.Route = newMenu;
                        }
                        else
                        {
                            menuItem.Route = "/" + newMenu;
                        }
                    }
                    // Url and OriginalUrl both receive the mapped route, so they start out
                    // identical for every item.
                    menuItem.Url = menuItem.OriginalUrl = RouterUtils.NameGAMapper(menuItem.Route);
                }

                // Only a list that differs from the cache is written back, so unchanged menus
                // avoid a preferences write and callers get the cached instance.
                if (allMenu != null && !IsMenusEquals(allMenu, cachedMenu))
                {
                    // Guardamos en cache el nuevo menu
                    PreferencesServiceFacade.SetKey(PreferencesServiceFacade.Enviroment, PreferencesKeys.MENU_CACHE, allMenu);
                    return allMenu;
                }
                else
                {
                    return cachedMenu;
                }
            }
            catch (Exception)
            {
                // If anything above throws, the cached menu is used. An empty list stands in when
                // nothing is cached, so callers never receive null from this path.
                return PreferencesServiceFacade.GetKey<List<InetMenu>>(PreferencesServiceFacade.Enviroment, PreferencesKeys.MENU_CACHE) ?? new List<InetMenu>();
            }                 
		}

		public async Task<IEnumerable<InetMenu>> GetSubmenu(String parentId, bool invalidateCache)
		{
			List<InetMenu> menu = new List<InetMenu>();
			// A fresh fetch, from invalidation or an empty cache, still needs the route rewriting
			// and cache update done by GetMenu. Items read from the cache have already had them
			// applied.
			bool refreshMenu = true;
			if (invalidateCache)
			{
				menu = await GetMenuItems();
			}
			else
			{
				menu = (List<InetMenu>)GetMenuCached();
				if (menu.IsNullOrEmpty())
				{
					menu = await GetMenuItems();
				}
				else
				{
					refreshMenu = false;
				}
			}
			menu = menu ?? new List<InetMenu>();
			if (refreshMenu)
			{
				// Because menu is non-null here, GetMenu runs to completion synchronously, so its
				// route changes and cache write are in place before the lookup below.
				GetMenu(menu);
			}
			// Top-level entries are searched first. For a match, its Submenu becomes the result.
			// Without a match, resultFilter stays an empty list.
			var resultFilter = menu.Where(item => item.InetGecoId.Equals(parentId)).ToList();
			resultFilter = resultFilter.Count() > 0 ? resultFilter.FirstOrDefault().Submenu : resultFilter;
			// An empty result, whether from no top-level match or a match with no children,
			// triggers a depth-first walk of levels two to four. That walk returns the Submenu of
			// the first node whose InetGecoId equals parentId.
			if (resultFilter.IsNullOrEmpty())
			{
				foreach (InetMenu category in menu)
				{
					foreach (InetMenu subcategory in category.Submenu)
					{
						if (subcategory.InetGecoId.Equals(parentId))
						{
							return subcategory.Submenu;
						}
						foreach (InetMenu item in subcategory.Submenu)
						{
							if (item.InetGecoId.Equals(parentId))
							{
								return item.Submenu;
							}
							foreach (InetMenu subsubitem in item.Submenu)
							{
								if (subsubitem.InetGecoId.Equals(parentId))
								{
									return subsubitem.Submenu;
								}
							}
						}
					}
				}
			}
			return resultFilter;
		}

        /// <summary>
        /// Set difference in both directions, using InetMenu's own equality. Order and duplicates
        /// are ignored, so [a, a, b] and [b, a] compare equal.
        /// </summary>
        private bool IsMenusEquals(IEnumerable<InetMenu> list1, IEnumerable<InetMenu> list2)
        {
            return !list1.Except(list2).Any() && !list2.Except(list1).Any();
        }

        public Task<IEnumerable<InetMenu>> GetProfileMenuAsync()
		{
			// Passing true forces a network fetch, so the profile menu reflects the server rather
			// than the cache.
			return GetSubmenu(MenuProfilePageId, true);
        }

        public IEnumerable<InetMenu> GetProfileMenuCached()
        {
            if (!PreferencesServiceFacade.ContainsKey(PreferencesServiceFacade.Enviroment, PreferencesKeys.MENU_CACHE))
                return new List<InetMenu>();

            // Only top-level entries are matched. If none has the profile page id, the result is
            // null rather than an empty list.
            return ((List<InetMenu>)PreferencesServiceFacade.GetKey<IEnumerable<InetMenu>>(PreferencesServiceFacade.Enviroment, PreferencesKeys.MENU_CACHE)).Where(item => item.InetGecoId.Equals(MenuProfilePageId)).FirstOrDefault()?.Submenu;
        }
        
        public Task<TreePage> GetPageAsync(PageRequest request, ServiceConfiguration serviceConfiguration)
		{
			return PostAsync<TreePage>(request, PAGE_NODE, serviceConfiguration);
		}

		public Task<Pages> GetPageByFriendlyUrlAsync(PageByFriendlyUrlRequest request, ServiceConfiguration serviceConfiguration) 
		{
			return PostAsync<Pages>(request, PAGES_NODE, serviceConfiguration);
		}

		/// <summary>
		/// Exactly one site header is chosen, in priority order: an explicit SiteID, then the
		/// franchisee value, then the default inet value.
		/// </summary>
		protected override IDictionary<string, string> GetServiceHeaders()
		{
            Dictionary<string, string> dictionary;
			// espacio
			if (SiteID.IsNotNullOrEmpty())
			{
				dictionary = new Dictionary<string, string>
				{
					{ SiteHeadersGlobals.Name, SiteID }
				};
			}
			// franquiciado
			else if (Globals.IsFranchisee)
			{
				dictionary = new Dictionary<string, string>
				{
					{ SiteHeadersGlobals.Name, SiteHeadersGlobals.FranchiseesValue }
				};
			}
			// inet
			else
			{
                dictionary = new Dictionary<string, string>
				{
					{ SiteHeadersGlobals.Name, SiteHeadersGlobals.InetValue }
				};
			}
            // The admin-scope flag is added on top of whichever site header was chosen, only while
            // an admin profile exists and is enabled.
            AdminProfile adminProfile = Get<IInetGecoUserService>().AdminProfile;
            if (adminProfile != null && adminProfile.IsEnabled)
            {
                dictionary.Add(SiteHeadersGlobals.AdminScope, "true");
            }
            return dictionary;
		}
	}
}
