/*
 * Swaps between four fashion section pages on a Xamarin.Forms navigation stack and keeps at most
 * one page instance per section type, so returning to a section reuses its existing page and view
 * model. NavigateAsync first trims the friendly URL according to the page being left and records
 * that page in the cache. It then looks up or builds the page for the header item's selected
 * section. It pushes that page and removes the previous one, so the stack depth does not grow.
 * Each view model it creates receives this same service instance.
 */
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
namespace Brarovo.Solrivik.Services
{
    public class FashionNavigationService : IFashionNavigationService
    {
        #region Attributes

        /// <summary>
        /// Holds one page per section type, null until first created. GetOrCreatePage indexes this
        /// directly, so a page type without an entry here would throw KeyNotFoundException.
        /// </summary>
        private Dictionary<Type, Page> cachePages = new Dictionary<Type, Page>()
        {
            { typeof(FashionWorldPage),  null},
            { typeof(FashionNewsPage),   null},
            { typeof(FashionIconsPage),  null},
            { typeof(FashionTrendsPage), null},
        };

        #endregion

        #region IFashionNavigationService

        public async Task NavigateAsync(INavigation navigation, FashionHeaderItem fashionHeaderItem, string title, string friendlyUrl)
        {
            // A null header item makes the call a no-op.
            if (fashionHeaderItem == null) return;

            var currentPage = navigation.NavigationStack?.LastOrDefault();
            if (!string.IsNullOrWhiteSpace(friendlyUrl))
            {
                // Trimming is chosen by the type of the page being left, not the target. Example:
                // leaving FashionNewsPage with "/moda/news/123" yields "/moda".
                friendlyUrl = CleanCategoryFriendlyUrl(currentPage?.GetType(), friendlyUrl);
            }

            // Caches the outgoing page so that a later return to its section reuses it; pages of
            // types not listed in cachePages are never stored.
            if (currentPage != null && cachePages.ContainsKey(currentPage.GetType()))
            {
                cachePages[currentPage.GetType()] = currentPage;
            }

            // Title and friendlyUrl only reach a newly created page; a cached page keeps the view
            // model values it was built with.
            var pageToNavigate = GetOrCreatePage(fashionHeaderItem.GetCurrentSelectedSection(), fashionHeaderItem, title, friendlyUrl);
            // Re-selecting the section already shown stops here, so the same page is not pushed
            // onto the stack a second time.
            if (pageToNavigate == currentPage) return;
            await navigation.PushAsync(pageToNavigate);            

            if (currentPage != null)
            {
                // Removing after the push replaces the current page instead of stacking it; the
                // removed instance stays in cachePages for reuse.
                navigation.RemovePage(currentPage);
            }
        }

        #endregion

        #region Methods

        private Page GetOrCreatePage(FashionSectionType fashionSectionType, FashionHeaderItem fashionHeaderItem, string title, string friendlyUrl)
        {
            var pageType = GetPageType(fashionSectionType);
            if (cachePages[pageType] == null)
            {
                cachePages[pageType] = CreatePage(pageType, fashionHeaderItem, title, friendlyUrl);
            }

            return cachePages[pageType];
        }

        private Type GetPageType(FashionSectionType fashionSectionType)
        {
            switch (fashionSectionType)
            {
                case FashionSectionType.Home:   return typeof(FashionWorldPage);
                case FashionSectionType.News:   return typeof(FashionNewsPage);
                case FashionSectionType.Trends: return typeof(FashionTrendsPage);
                case FashionSectionType.Icons:  return typeof(FashionIconsPage);
                // Any other section value throws, so NavigateAsync fails before touching the
                // stack.
                default: throw new ArgumentException(nameof(fashionSectionType));
            }
        }

        private Page CreatePage(Type pageType, FashionHeaderItem fashionHeaderItem, string title, string friendlyUrl)
        {
            // Le tenemos que pasar el IFashionNavigationService al ViewModel para que, si sigue navegndo a p叩ginas de Fashion, 
            // la p叩gina siguiente sea FashionPage y as铆 podamos anidar las pesta単as
            if (pageType == typeof(FashionWorldPage))
            {
                return new FashionWorldPage
                {
                    BindingContext = new FashionWorldViewModel(fashionHeaderItem, this) { Title = title, FriendlyUrl = friendlyUrl }
                };
            }
            else if (pageType == typeof(FashionNewsPage))
            {
                return new FashionNewsPage
                {
                    BindingContext = new FashionNewsViewModel(fashionHeaderItem, this) { Title = title, FriendlyUrl = friendlyUrl }
                };
            }
            else if (pageType == typeof(FashionTrendsPage))
            {
                return new FashionTrendsPage
                {
                    BindingContext = new FashionTrendsViewModel(fashionHeaderItem, this) { Title = title, FriendlyUrl = friendlyUrl }
                };
            }
            else if (pageType == typeof(FashionIconsPage))
            {
                return new FashionIconsPage
                {
                    BindingContext = new FashionIconsViewModel(fashionHeaderItem, this) { Title = title, FriendlyUrl = friendlyUrl }
                };
            }
            else
            {
                throw new ArgumentException(nameof(pageType));
            }
        }

        /// <summary>
        /// Cuts the URL at the first case-insensitive occurrence of the marker for the page type
        /// and drops everything after it. Other types, including FashionWorldPage and null, return
        /// the URL unchanged. Example: FashionTrendsPage with "/A/Hashtag/x" gives "/A".
        /// </summary>
        private string CleanCategoryFriendlyUrl(Type pageType, string friendlyUrl)
        {
            int index = -1;
            if (pageType == typeof(FashionNewsPage))
            {
                index = friendlyUrl.IndexOf("/news", StringComparison.CurrentCultureIgnoreCase);
            } 
            else if (pageType == typeof(FashionTrendsPage))
            {
                index = friendlyUrl.IndexOf("/hashtag", StringComparison.CurrentCultureIgnoreCase);
            }
            else if (pageType == typeof(FashionIconsPage))
            {
                index = friendlyUrl.IndexOf("/icon", StringComparison.CurrentCultureIgnoreCase);
            }

            // IndexOf returns -1 when the marker is absent, so the URL is returned unchanged.
            if (index >= 0)
            {
                friendlyUrl = friendlyUrl.Remove(index);
            }
            return friendlyUrl;
        }

        #endregion

    }
}
