/*
 * Loads navigation menus from the layouts endpoint in GET_MENU, filling one URL template with
 * country, language, group id and a parent layout id taken from configuration. The main menu also
 * keeps a copy in preferences. GetMenu fetches the menu and compares it with the stored copy. When
 * the menu has changed, it rewrites icon and webview URLs, stores the menu and returns it. It
 * returns the stored copy when the fetch yields nothing or fails. The profile and settings menus
 * return the service result directly.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;
using System.Collections.Generic;
using Newtonsoft.Json;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Services
{
    public class MenuService : BaseLiferayService, IMenuService
    {
        /// <summary>
        /// Each {…Parameter} placeholder has the same name as a lambda parameter passed to
        /// GenericUtils.FormatWith below. privateLayout is always 0.
        /// </summary>
        private const string GET_MENU = "/inet-apimobile-web-portlet.brarovolayouts/get-all-layouts?country={countryParameter}&groupId={groupIdParameter}&language={languageParameter}&parentLayoutId={parentLayoutIdParameter}&privateLayout=0";

        /// <summary>
        /// Returns an empty list when no menu was ever stored. Otherwise the stored value is cast
        /// to List&lt;InetMenuItem&gt;.
        /// </summary>
        public IEnumerable<InetMenuItem> GetMenuCached()
        {
            if (!PreferencesServiceFacade.ContainsKey(PreferencesServiceFacade.Enviroment, PreferencesKeys.MENU_CACHE))
                return new List<InetMenuItem>();

            return (List<InetMenuItem>)PreferencesServiceFacade.GetKey<IEnumerable<InetMenuItem>>(PreferencesServiceFacade.Enviroment, PreferencesKeys.MENU_CACHE);
        }

        public async Task<IEnumerable<InetMenuItem>> GetMenu(bool invalidateCache)
        {
            var menuLayoutId = (long)ConfigurationFacade.Configuration.Menu["layoutId"];
            // Country and language are lowercased, so a country "ES" is sent as "es".
            var urlPattern = GenericUtils.FormatWith(GET_MENU,
                countryParameter => LocalizeService.GetCountry().ToLower(),
                groupIdParameter => ConfigurationFacade.Configuration.General["groupId"],
                languageParameter => LocalizeService.GetLanguage().ToLower(),
                parentLayoutIdParameter => menuLayoutId.ToString()
            );

            try
            {
                // Taken before the fetch and used by SetIconOptions as the &t= value of each icon
                // URL, so icon URLs differ between stored refreshes.
                var timestamp = Stopwatch.GetTimestamp();
                List<InetMenuItem> cachedMenu = (List<InetMenuItem>)GetMenuCached();

                var menu = await GetMenuAsync(urlPattern, invalidateCache);
                // A null result, or one equal to the stored menu, leaves the stored copy untouched
                // and returns it.
                if (menu != null && !IsMenusEquals(menu, cachedMenu))
                {
                    // Icon and route rewriting happens before storing, so the stored copy keeps
                    // the rewritten URLs.
                    SetIconOptions(menu, timestamp);
                    PreferencesServiceFacade.SetKey(PreferencesServiceFacade.Enviroment, PreferencesKeys.MENU_CACHE, menu);
                    return menu;
                }

                return cachedMenu;
            }
            catch
            {
                // Any failure, including a failed comparison or cache write, falls back to the
                // stored menu, or an empty list when nothing was ever cached.
                return PreferencesServiceFacade.GetKey<List<InetMenuItem>>(PreferencesServiceFacade.Enviroment, PreferencesKeys.MENU_CACHE) ?? new List<InetMenuItem>();
            }
        }

        /// <summary>
        /// The flags turn off retry toasts and modals and the base service's authentication,
        /// exception and popup handling for this call, while keeping the cache.
        /// </summary>
        private Task<List<InetMenuItem>> GetMenuAsync(string urlPattern, bool invalidateCache)
        {
            return GetAsync<List<InetMenuItem>>(urlPattern, new ServiceConfiguration
            {
                UseCache = true,
                InvalidateCache = invalidateCache,
                RetryToast = false,
                RetryModal = false,
                AvoidAuthenticationHandling = true,
                AvoidExceptionHandling = true,
                AvoidPopupException = true,
                AvoidBackendExceptionHandling = true
            });
        }

        /// <summary>
        /// Compares as sets through Except and the items' own Equals and GetHashCode. Order and
        /// repeats are ignored, so [A, B] equals [B, A, A].
        /// </summary>
        private bool IsMenusEquals(IEnumerable<InetMenuItem> list1, IEnumerable<InetMenuItem> list2)
        {
            return !list1.Except(list2).Any() && !list2.Except(list1).Any();
        }

        /// <summary>
        /// Mutates the items in place. An item with Icon 12 and timestamp 500 gets the base URL
        /// plus the images setting plus "12&amp;t=500". Items with Icon 0 or below keep their
        /// IconUrl.
        /// </summary>
        private void SetIconOptions(List<InetMenuItem> menuItems, long timestamp)
        {
            menuItems.ForEach((x) =>
            {
                if (x.Icon > 0)
                {
                    x.IconUrl = RouterUtils.GetBaseUrl() + ConfigurationFacade.Configuration.General["images"] + x.Icon + "&t=" + timestamp;
                }
                // Only webview routes that are not external are made absolute, so "/news" becomes
                // the base URL plus "/news". External routes stay as they are.
                if (x.Webview && !RouterUtils.IsExternalURL(x.Route))
                {
                    x.Route = RouterUtils.GetBaseUrl() + x.Route;
                }
            });
        }

        /// <summary>
        /// Uses the same URL template with the profileLayoutId setting. The result is returned
        /// without preferences storage or URL rewriting.
        /// </summary>
        public Task<IEnumerable<ProfileMenuElement>> GetProfileMenu(bool invalidateCache)
        {               
            var menuProfileLayoutId = (long)ConfigurationFacade.Configuration.Menu["profileLayoutId"];
            var urlPattern = GenericUtils.FormatWith(GET_MENU,
                countryParameter => LocalizeService.GetCountry().ToLower(),
                groupIdParameter => ConfigurationFacade.Configuration.General["groupId"],
                languageParameter => LocalizeService.GetLanguage().ToLower(),
                parentLayoutIdParameter => menuProfileLayoutId.ToString()
            );
            return GetAsync<IEnumerable<ProfileMenuElement>>(urlPattern, new ServiceConfiguration
            {
                UseCache = true,
                InvalidateCache = invalidateCache
            });
        }

        /// <summary>
        /// Works like GetProfileMenu, using the instoriesSettingsLayoutId setting.
        /// </summary>
        public Task<IEnumerable<SettingMenuElement>> GetInStoriesSettingsMenu(bool invalidateCache)
        {
            var menuProfileLayoutId = (long)ConfigurationFacade.Configuration.Menu["instoriesSettingsLayoutId"];
            var urlPattern = GenericUtils.FormatWith(GET_MENU,
                countryParameter => LocalizeService.GetCountry().ToLower(),
                groupIdParameter => ConfigurationFacade.Configuration.General["groupId"],
                languageParameter => LocalizeService.GetLanguage().ToLower(),
                parentLayoutIdParameter => menuProfileLayoutId.ToString()
            );
            return GetAsync<IEnumerable<SettingMenuElement>>(urlPattern, new ServiceConfiguration
            {
                UseCache = true,
                InvalidateCache = invalidateCache
            });
        }
    }
}
