/*
 * Builds page-view and event tracks for the InStories pages and passes them to the shared
 * GoogleAnalyticsService. A page view's address joins the InStories prefix, the page's screen name
 * and any extra parameters with slashes. An event's action text is looked up in configuration
 * under a fixed key.
 */
using System;
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Services;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Services
{
    /// <summary>
    /// Analytics of the InStories pages and actions. The event actions come from the
    /// googleAnalytics configuration section. Custom dimensions are accepted from the callers but
    /// the shared analytics service sends events without dimensions.
    /// </summary>
    public static class InStoriesGoogleAnalyticsService
    {
        private const string INSTORIES_PAGE = "/instories";

        public static void SetAnalyticsPageView(Page page, params string[] parameters)
        {
            // The screen name comes from the SolrivikScreenAttribute on the page's class, and the
            // class name is used when that attribute is absent. For example, a page
            // ISSearchPageXaml without the attribute and with parameters "a" and "b" gives
            // "/instories/ISSearchPageXaml/a/b".
            var screen = (Constants.SolrivikScreenAttribute)Attribute.GetCustomAttribute(page.GetType(), typeof(Constants.SolrivikScreenAttribute));
            string url = INSTORIES_PAGE + "/" + (screen?.ScreenName ?? page.GetType().Name);
            // A null or empty parameter array adds nothing, so the address never ends with a
            // trailing slash.
            if (parameters != null && parameters.Length > 0)
            {
                url += "/" + string.Join("/", parameters);
            }

            GoogleAnalyticsService.SetAnalyticsPageView(new PageTrack(url, page.Title));
        }

        public static void SetAnalyticsEventLike(string page, string title, IEnumerable<Dimension> customDimensions)
        {
            SetAnalyticsEvent(page, "eventLike", title);
        }

        public static void SetAnalyticsEventUnlike(string page, string title, IEnumerable<Dimension> customDimensions)
        {
            SetAnalyticsEvent(page, "eventUnlike", title);
        }

        public static void SetAnalyticsEventPublish(string page, string title, IEnumerable<Dimension> customDimensions)
        {
            SetAnalyticsEvent(page, "eventPublish", title);
        }

        private static void SetAnalyticsEvent(string page, string actionKey, string title)
        {
            GoogleAnalyticsService.SetAnalyticsEvent(new EventTrack(page, ConfigurationFacade.Configuration.GoogleAnalytics[actionKey].ToString(), title));
        }
    }
}
