/*
 * Records a WeShare page view: PageTrackFactory builds the track from the page and any extra
 * parameters, and the shared GoogleAnalyticsService receives it.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.WeShare.Factory;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.Services
{
    public static class WeShareGoogleAnalyticsService
    {
        public static void SetAnalyticsPageView(Page page, params string[] parameters)
        {
            GoogleAnalyticsService.SetAnalyticsPageView(
                PageTrackFactory.CreateWeSharePageTrack(
                    page,
                    parameters));
        }
    }
}
