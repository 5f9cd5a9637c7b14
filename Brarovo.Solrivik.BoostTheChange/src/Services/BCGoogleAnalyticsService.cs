/*
 * Builds a page-view track from a Xamarin.Forms page and optional strings, then hands it to the
 * shared analytics service.
 */
using Xamarin.Forms;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.BoostTheChange.Factory;

namespace Brarovo.Solrivik.BoostTheChange.Services
{
    public static class BCGoogleAnalyticsService
    {
        public static void SetAnalyticsPageView(Page page, params string[] parameters)
        {
            var pageTrack = PageTrackFactory.CreateBCPageTrack(page, parameters);
            // When the factory returns null for a page, no page view is sent.
            if (pageTrack != null)
            {
                GoogleAnalyticsService.SetAnalyticsPageView(pageTrack);
            }
        }
    }
}
