/*
 * Static front for the platform analytics implementation, which is resolved once through
 * DependencyService when the class is first used. Initialize first sets up the tracker and only
 * then applies the login dimensions. Each event helper builds an EventTrack with the URL as
 * category, an action name read from the GoogleAnalytics configuration section and the title as
 * label, then sends it.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Services
{
    public static class GoogleAnalyticsService
    {
        /// <summary>
        /// Resolved once and shared by every method; if no implementation is registered, each call
        /// will fail on this field.
        /// </summary>
        private static readonly IGoogleAnalyticsService googleAnalyticsService = DependencyService.Get<IGoogleAnalyticsService>();

        public static void InitializeNative(object context)
        {
            googleAnalyticsService.InitializeNative(context);
        }

        /// <summary>
        /// The tracker must be initialized before the dimensions are set, so these two calls must
        /// stay in this order.
        /// </summary>
        public static void Initialize(string trackId, string device, IEnumerable<Dimension> dimensions)
        {
            googleAnalyticsService.Initialize(trackId, device);
            googleAnalyticsService.SetAnalyticsLoginDimensions(dimensions);
        }

        public static void SetAnalyticsEvent(EventTrack eventTrack)
        {
            googleAnalyticsService.SetAnalyticsEvent(eventTrack);
        }

        public static void SetAnalyticsPageView(PageTrack pageTrack)
        {
            googleAnalyticsService.SetAnalyticsPageView(pageTrack);
        }

		public static void SetAnalyticsEventVideoPlay(string url, string title)
        {
			// The configuration key "eventPlay" holds the action name; the URL and title become
			// the category and label.
			EventTrack eventTrack = new EventTrack(url, ConfigurationFacade.Configuration.GoogleAnalytics["eventPlay"].ToString(), title);
            googleAnalyticsService.SetAnalyticsEvent(eventTrack);
        }

        public static void SetAnalyticsEventArticleLike(string url, string title)
        {
			EventTrack eventTrack = new EventTrack(url, ConfigurationFacade.Configuration.GoogleAnalytics["eventLike"].ToString(), title);
            googleAnalyticsService.SetAnalyticsEvent(eventTrack);
        }

        public static void SetAnalyticsEventArticleUnlike(string url, string title)
        {
            // Shares the pattern of the like helper above but reads the action from "eventUnlike".
            EventTrack eventTrack = new EventTrack(url, ConfigurationFacade.Configuration.GoogleAnalytics["eventUnlike"].ToString(), title);
            googleAnalyticsService.SetAnalyticsEvent(eventTrack);
        }

        public static void SetAnalyticsEventArticleComment(string url, string title)
        {
			// This helper reads the key "comment", without the "event" prefix used by most other
			// helpers.
			EventTrack eventTrack = new EventTrack(url, ConfigurationFacade.Configuration.GoogleAnalytics["comment"].ToString(), title);
            googleAnalyticsService.SetAnalyticsEvent(eventTrack);
        }

        public static void SetAnalyticsEventArticleDeleteComment(string url, string title)
        {
			EventTrack eventTrack = new EventTrack(url, ConfigurationFacade.Configuration.GoogleAnalytics["deleteComment"].ToString(), title);
            googleAnalyticsService.SetAnalyticsEvent(eventTrack);
        }

        public static void SetAnalyticsEventArticleLikeComment(string url, string title)
        {
            // Uses "eventLikeComment"; the unlike helper below uses "eventUnlikeComment".
            EventTrack eventTrack = new EventTrack(url, ConfigurationFacade.Configuration.GoogleAnalytics["eventLikeComment"].ToString(), title);
            googleAnalyticsService.SetAnalyticsEvent(eventTrack);
        }

        public static void SetAnalyticsEventArticleUnlikeComment(string url, string title)
        {
            EventTrack eventTrack = new EventTrack(url, ConfigurationFacade.Configuration.GoogleAnalytics["eventUnlikeComment"].ToString(), title);
            googleAnalyticsService.SetAnalyticsEvent(eventTrack);
        }
    }
}
