using System;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Services;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Droid.Helpers
{
    /// <summary>
    /// Helper to do track for TabletPlanet features
    /// </summary>
    public static class TrackTabletPlanet
    {
        /// <summary>
        /// Logger
        /// </summary>
        private static readonly Logger Log = LoggerFactory.GetLogger(typeof(TrackTabletPlanet));

        /// <summary>
        /// Event name "page-print"
        /// </summary>
        private const string PAGE_PRINT = "page-print";

        /// <summary>
        /// Event name "page-enter"
        /// </summary>
        private const string PAGE_ENTER = "page-enter";

        /// <summary>
        /// Event name "custom-event"
        /// </summary>
        private const string CUSTOM_EVENT = "custom-event";

        /// <summary>
        /// Event name "view-changed"
        /// </summary>
        private const string VIEW_CHANGED = "view-changed";

        /// <summary>
        /// Do track for tablet planet track
        /// </summary>
        /// <param name="rawDataTracking">Raw data tracking</param>
        public static void DoTrackTabletPlanet(string rawDataTracking)
        {
            // Any parse or tracking failure is logged and swallowed, so a malformed message never
            // reaches the caller.
            try
            {
                var trackData = JsonConvert.DeserializeObject<TrackTabletPlanetData>(rawDataTracking);

                // A JSON literal null yields a null object; it is skipped like an empty or unknown
                // type, and nothing is tracked.
                if (!string.IsNullOrEmpty(trackData?.Type))
                {
                    switch (trackData.Type)
                    {
                        case VIEW_CHANGED:
                            var screen = trackData?.Screen;
                            // Missing fields interpolate as empty text, e.g. no screen gives
                            // "/albevio/".
                            GoogleAnalyticsService.SetAnalyticsPageView(new PageTrack($"/albevio/{screen}", screen));
                            break;
                        case PAGE_PRINT:
                            var widgetTitle1 = trackData?.WidgetTitle;
                            var sectionTitle1 = trackData?.SectionTitle;
                            // For widget "A" and section "B" this gives "/albevio/exit/A/B". The
                            // page-enter path below differs only by the "exit" segment.
                            var path1 = $"/albevio/exit/{widgetTitle1}/{sectionTitle1}";
                            GoogleAnalyticsService.SetAnalyticsPageView(new PageTrack(path1, sectionTitle1));
                            break;
                        case PAGE_ENTER:
                            var widgetTitle2 = trackData?.WidgetTitle;
                            var sectionTitle2 = trackData?.SectionTitle;
                            var path2 = $"/albevio/{widgetTitle2}/{sectionTitle2}";
                            GoogleAnalyticsService.SetAnalyticsPageView(new PageTrack(path2, sectionTitle2));
                            break;
                        case CUSTOM_EVENT:
                            var eventName = trackData?.Event;
                            // The event name is passed twice, and all custom events share the
                            // "/albevio" category.
                            GoogleAnalyticsService.SetAnalyticsEvent(new EventTrack("/albevio", eventName, eventName));
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLine(ex);
            }
        }
    }

    /// <summary>
    /// Track tablet planet data
    /// </summary>
    class TrackTabletPlanetData
    {
        /// <summary>
        /// Type
        /// </summary>
        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// Widget title
        /// </summary>
        [JsonProperty("widget-title-raw")]
        public string WidgetTitle { get; set; }

        /// <summary>
        /// Section title
        /// </summary>
        [JsonProperty("section-title-raw")]
        public string SectionTitle { get; set; }

        /// <summary>
        /// Screen
        /// </summary>
        [JsonProperty("screen")]
        public string Screen { get; set; }

        /// <summary>
        /// Event
        /// </summary>
        [JsonProperty("event")]
        public string Event { get; set; }
    }
}
