/*
 * Turns an incoming app link into NavigationProperties and then either builds a page and opens it
 * through IPageService or hands the properties to NavigationServiceFacade. By default the link
 * opens in the internal webview at its absolute URI. The first four path segments choose a special
 * case, and only the article case changes the result. The page service and the current main page
 * then decide which of the two opening paths runs.
 */
using System;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Factory;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Services
{
    public class AppLinkService : IAppLinkService
    {
        readonly Logger log = Comun.LoggerFactory.GetLogger(typeof(AppLinkService));

        public async Task OpenPageFromAppLinkAsync(Uri uri)
        {
            var navigationProperties = new NavigationProperties
            {
                Route = uri.AbsoluteUri,
                IsExternalWebview = false,
                IsInternalWebview = true,
                PinIsRequired = false,
                OrientationIsUnlocked = false
            };

            if (uri.Segments != null && uri.Segments.Length >= 4)
            {
                var path = uri.Segments[0] + uri.Segments[1] + uri.Segments[2] + uri.Segments[3];
                switch (path)
                {
                    // Microsite
                    case "/inetgeco/1/microsites/":
                        // This builds the same values as the default, so the only effect of this
                        // case is the log line.
                        navigationProperties = new NavigationProperties
                        {
                            Route = uri.AbsoluteUri,
                            IsExternalWebview = false,
                            IsInternalWebview = true,
                            PinIsRequired = false,
                            OrientationIsUnlocked = false
                        };
                        NativeLogService.WriteLog("INET", "+++++++++++++ " + nameof(AppLinkService) + " Microsite: " + uri.AbsoluteUri);
                        break;

                    // Articles
                    case "/detail/-/journal_content/":
                        // Article links need a seventh segment for the id; shorter ones fall back
                        // to the default webview properties.
                        if (uri.Segments.Length < 7)
                        {
                            break;
                        }
                        // For "/detail/-/journal_content/56/123/456", Segments[6] is "456", so the
                        // route becomes "/articles/detail/456". The trailing slash is stripped if
                        // present.
                        var id = uri.Segments[6].Replace("/", "");
                        var route = "/articles/detail" + "/" + id;
                        NativeLogService.WriteLog("INET", "+++++++++++++ " + nameof(AppLinkService) + " Article Detail: " + route);

                        // Article
                        navigationProperties = new NavigationProperties
                        {
                            Route = route,
                            IsExternalWebview = false,
                            IsInternalWebview = false,
                            PinIsRequired = false,
                            OrientationIsUnlocked = false
                        };
                        break;

                    default:
                        NativeLogService.WriteLog("INET", "+++++++++++++ " + nameof(AppLinkService) + " Default");
                        break;
                }
            }
            // The condition reduces to "not Inet, or the main page is not a RootPage". The facade
            // navigation below runs only when Inet is active and a RootPage is already the main
            // page.
            if (Facades.Get<IPageService>().IsNotInet() || (!(App.CurrentApp.MainPage is RootPage) && !Facades.Get<IPageService>().IsNotInet()))
            {
                try
                {
                    NativeLogService.WriteLog("INET", "+++++++++++++ " + nameof(AppLinkService) + " Route: " + navigationProperties.Route);
                    NativeLogService.WriteLog("INET", "+++++++++++++ " + nameof(AppLinkService) + " IsInternalWebview: " + navigationProperties.IsInternalWebview.ToString());
                    var page = await InetPageFactory.CreatePageAsync(navigationProperties);
                    if (InetGlobals.HasFirstInitialPage)
                    {
                        NativeLogService.WriteLog("INET", "+++++++++++++ " + nameof(AppLinkService) + " HasFirstInitialPage ");
                        // The flag is set on the same properties object after CreatePageAsync has
                        // already returned.
                        navigationProperties.TryForceHomeNavigationAction = true;
                    }

                    // When the factory returns null, nothing is opened and no error is logged.
                    if (page != null)
                    {
                        NativeLogService.WriteLog("INET", "+++++++++++++ " + nameof(AppLinkService) + " Page: " + page.GetType().ToString());

                        await Facades.Get<IPageService>().OpenInetAsync(true, page);
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions from page creation or opening are logged and swallowed. The
                    // NavigateAsync branch has no handler, so its exceptions reach the caller.
                    log.WriteLine(ex);
                }
            }
            else
            {
                NativeLogService.WriteLog("INET", "+++++++++++++ " + nameof(AppLinkService) + " NavigateAsync");
                await NavigationServiceFacade.NavigateAsync(navigationProperties);
            }
        }
    }
}
