/*
 * Extends the shared model-bound page with menu hiding, menu restoring and analytics page-view
 * tracking. On appearing it hides the menu. When a menu item has been set, it builds a page track
 * from the item's URL and name and sends it on a background task; otherwise it passes the page and
 * any stored parameters to the BC analytics service. On disappearing it looks at the root
 * navigation stack and shows the menu again only when the top page is a BC page, the page beneath
 * it is not, and the slide-up menu is hidden. SetMenuItem and SetGoogleAnalyticsParameters must be
 * called before OnAppearing for their values to count.
 */
using Brarovo.Solrivik.BoostTheChange.Services;
using Brarovo.Solrivik.Comun.Pages;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Service.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public class ModelBoundContentPage<TViewModel> : Brarovo.Solrivik.Comun.Pages.ModelBoundContentPage<TViewModel>
        , IRouteTracker

        where TViewModel : BaseViewModel
    {
        private PageTrack pageTrack;
        /// <summary>
        /// Stays null until a subclass calls SetGoogleAnalyticsParameters, and is read only when no
        /// menu item is set.
        /// </summary>
        private string[] googleAnalyticsParameters = null;
        protected readonly IStatusBarStyleManager statusBarStyleManager = DependencyService.Get<IStatusBarStyleManager>();

        public InetMenu MenuItem { get; set; }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            IPageService pageService = Facades.Get<IPageService>();
            pageService.HideMenu();

            if (MenuItem != null)
            {
                this.pageTrack = new PageTrack(MenuItem.Url, MenuItem.Name);
                this.TrackGoogleAnalyticsPageView();
            }
            else
            {
                BCGoogleAnalyticsService.SetAnalyticsPageView(this, this.googleAnalyticsParameters);
            }
        }

        protected override void OnDisappearing()
        {
            IPageService pageService = Facades.Get<IPageService>();
            IReadOnlyList<Page> pageStack = pageService.GetNavigationRootPage().NavigationStack;
            if (pageStack.IsNullOrEmpty())
            {
                return;
            }

            bool isLastPageInPageStackBCPage = pageStack.Last().IsBCPage();
            // With one page, the page behind is the top page itself, so the condition below fails
            // and the menu stays hidden.
            bool isPageBehindInPageStackBCPage = pageStack.Count > 1 ? pageStack.Reverse().Skip(1).First().IsBCPage() : pageStack.Last().IsBCPage();
            if (isLastPageInPageStackBCPage && !isPageBehindInPageStackBCPage && !pageService.SlideUpMenuIsVisible())
            {
                pageService.ShowMenu();
            }

            base.OnDisappearing();
        }

        public void TrackGoogleAnalyticsPageView()
        {
            if (this.pageTrack != null)
            {
                Task.Run(() =>
                {
                    GoogleAnalyticsService.SetAnalyticsPageView(this.pageTrack);
                });
            }
        }

        public void SetMenuItem(InetMenu menuItem)
        {
            this.MenuItem = menuItem;
        }

        public InetMenu GetMenuItem()
        {
            return this.MenuItem;
        }

        protected void SetGoogleAnalyticsParameters(params string[] parameters)
        {
            this.googleAnalyticsParameters = parameters;
        }
    }
}
