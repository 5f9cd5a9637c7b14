/*
 * Records a page view by building a page track from the page and any extra parameters with
 * PageTrackFactory and handing it to GoogleAnalyticsService.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Tablon.Factory;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Tablon.Services
{
    public static class TablonGoogleAnalyticsService
    {
        public static void SetAnalyticsPageView(Page page, params string[] parameters)
        {
            GoogleAnalyticsService.SetAnalyticsPageView(
                PageTrackFactory.CreateTablonPageTrack(
                    page,
                    parameters));
        }
    }
}
