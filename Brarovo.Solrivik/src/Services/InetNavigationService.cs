using System;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Pages;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Factory;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.ViewModels;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Services
{
    /// <summary>
    /// Opens a route: first the PIN page when the route asks for the PIN, then web addresses in
    /// the browser, the module routes in their own areas, the session routes in the app, and every
    /// other route as its page (InetPageFactory) pushed on the INET root page. A route with no page
    /// opens nothing.
    /// </summary>
    public class InetNavigationService : INavigationService
    {
        private readonly Logger log = LoggerFactory.GetLogger(typeof(InetNavigationService));

        private NavigationActions navigationActions;

        public void SetNavigationActions(NavigationActions navigationActions)
        {
            this.navigationActions = navigationActions;
        }

        public async Task NavigateAsync(NavigationProperties navigationProperties)
        {
            if (navigationProperties == null || string.IsNullOrEmpty(navigationProperties.Route))
            {
                return;
            }

            try
            {
                Page page;
                if (navigationProperties.PinIsRequired && !navigationProperties.PinHasBeenCompleted)
                {
                    // The PIN page navigates again to the route, with PinHasBeenCompleted, once the
                    // PIN is right (or created).
                    page = string.IsNullOrEmpty(CredentialsService.Pin)
                        ? new CreatePinPage { BindingContext = new CreatePinViewModel(navigationProperties) }
                        : (Page)new EnterPinPage { BindingContext = new EnterPinViewModel(navigationProperties) };
                }
                else
                {
                    if (navigationProperties.IsExternalWebview)
                    {
                        Device.OpenUri(new Uri(navigationProperties.Route));
                        return;
                    }

                    if (await InetPageFactory.OpenAreaAsync(navigationProperties))
                    {
                        return;
                    }

                    page = await InetPageFactory.CreatePageAsync(navigationProperties);
                }

                if (page == null)
                {
                    log.WriteLine("No page for the route " + navigationProperties.Route);
                    return;
                }

                if (page is IMenuTracker menuTracker && navigationProperties.OriginalData is InetMenuItem menuItem)
                {
                    menuTracker.SetMenuItem(menuItem);
                }

                // Outside the INET root page (login, another area) the page opens as the first
                // page of the root page.
                if (!(Application.Current.MainPage is RootPage) || navigationActions?.NavigateAsync == null)
                {
                    await Facades.Get<IPageService>().OpenInetAsync(true, page);
                    return;
                }

                await Device.InvokeOnMainThreadAsync(() => navigationActions.NavigateAsync(page));
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        public Task PopModalAsync()
        {
            return navigationActions?.PopModalAsync?.Invoke() ?? Task.CompletedTask;
        }
    }
}
