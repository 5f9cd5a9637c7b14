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
    /// <summary>
    /// Keeps one page instance per ZH section so switching header tabs reuses an already built
    /// page instead of creating a new one each time.
    /// </summary>
    public class ZHNavigationService : IZHNavigationService
    {
        #region Attributes

        /// <summary>
        /// All five keys must exist up front, because GetOrCreatePage indexes the dictionary
        /// directly.
        /// </summary>
        private Dictionary<Type, Page> cachePages = new Dictionary<Type, Page>()
        {
            { typeof(ZHWelcomeHomePage),    null},
            { typeof(ZHStayPage),           null},
            { typeof(ZHCustomerCarePage),   null},
            { typeof(ZHTrendsPage),         null},
            { typeof(ZHSustainabilityPage), null},
        };

        #endregion

        #region IZHNavigationService

        public async Task NavigateAsync(INavigation navigation, ZHHeaderItem zhHeaderItem, string title, string friendlyUrl)
        {
            // A null header item means no section is selected, so nothing is pushed or removed.
            if (zhHeaderItem == null) return;

            var currentPage = navigation.NavigationStack?.LastOrDefault();
            if (!string.IsNullOrWhiteSpace(friendlyUrl))
            {
                friendlyUrl = CleanCategoryFriendlyUrl(currentPage?.GetType(), friendlyUrl);
            }

            if (currentPage != null && cachePages.ContainsKey(currentPage.GetType()))
            {
                cachePages[currentPage.GetType()] = currentPage;
            }

            var pageToNavigate = GetOrCreatePage(zhHeaderItem.GetCurrentSelectedSection(), zhHeaderItem, title, friendlyUrl);
            await navigation.PushAsync(pageToNavigate);

            // The old page is removed only after the push completes, so the stack stays one ZH
            // section page deep.
            if (currentPage != null)
            {
                navigation.RemovePage(currentPage);
            }
        }

        #endregion

        #region Methods

        private Page GetOrCreatePage(ZHSectionType zhSectionType, ZHHeaderItem zhHeaderItem, string title, string friendlyUrl)
        {
            var pageType = GetPageType(zhSectionType);
            if (cachePages[pageType] == null)
            {
                cachePages[pageType] = CreatePage(pageType, zhHeaderItem, title, friendlyUrl);
            }

            return cachePages[pageType];
        }

        private Type GetPageType(ZHSectionType zhSectionType)
        {
            switch (zhSectionType)
            {
                case ZHSectionType.WelcomeHome:    return typeof(ZHWelcomeHomePage);
                case ZHSectionType.Stays:          return typeof(ZHStayPage);
                case ZHSectionType.CustomerCare:   return typeof(ZHCustomerCarePage);
                case ZHSectionType.Trends:         return typeof(ZHTrendsPage);
                case ZHSectionType.Sustainability: return typeof(ZHSustainabilityPage);
                default: throw new ArgumentException(nameof(zhSectionType));
            }
        }

        private Page CreatePage(Type pageType, ZHHeaderItem zhHeaderItem, string title, string friendlyUrl)
        {
            // The service is handed to the view model so that the next tab it opens goes through
            // this same cache.
            if (pageType == typeof(ZHWelcomeHomePage))
            {
                return new ZHWelcomeHomePage
                {
                    BindingContext = new ZHWelcomeHomeViewModel(zhHeaderItem, this) { Title = title, FriendlyUrl = friendlyUrl }
                };
            }
            else if (pageType == typeof(ZHStayPage))
            {
                return new ZHStayPage
                {
                    BindingContext = new ZHStayViewModel(zhHeaderItem, this) { Title = title, FriendlyUrl = friendlyUrl }
                };
            }
            else if (pageType == typeof(ZHCustomerCarePage))
            {
                return new ZHCustomerCarePage
                {
                    BindingContext = new ZHCustomerCareViewModel(zhHeaderItem, this) { Title = title, FriendlyUrl = friendlyUrl }
                };
            }
            else if (pageType == typeof(ZHTrendsPage))
            {
                return new ZHTrendsPage
                {
                    BindingContext = new ZHTrendsViewModel(zhHeaderItem, this) { Title = title, FriendlyUrl = friendlyUrl }
                };
            }
            else if (pageType == typeof(ZHSustainabilityPage))
            {
                return new ZHSustainabilityPage
                {
                    BindingContext = new ZHSustainabilityViewModel(zhHeaderItem, this) { Title = title, FriendlyUrl = friendlyUrl }
                };
            }
            else
            {
                throw new ArgumentException(nameof(pageType));
            }
        }

        /// <summary>
        /// The stays and customer care pages append their segment to the friendly link they track;
        /// it is cut from the first case-insensitive match when leaving them.
        /// </summary>
        private string CleanCategoryFriendlyUrl(Type pageType, string friendlyUrl)
        {
            int index = -1;
            if (pageType == typeof(ZHStayPage))
            {
                index = friendlyUrl.IndexOf("/stays", StringComparison.CurrentCultureIgnoreCase);
            }
            else if (pageType == typeof(ZHCustomerCarePage))
            {
                index = friendlyUrl.IndexOf("/customercare", StringComparison.CurrentCultureIgnoreCase);
            }

            if (index >= 0)
            {
                friendlyUrl = friendlyUrl.Remove(index);
            }
            return friendlyUrl;
        }

        #endregion
    }
}
