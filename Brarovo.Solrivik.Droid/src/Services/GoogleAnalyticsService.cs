/*
 * Wraps the Android Google Analytics SDK. InitializeNative must run first to get the analytics
 * singleton from an Android Context, because Initialize dereferences it to create the tracker and
 * set the client id. Until Initialize runs, tracker is null and the page-view, event and dimension
 * methods return without sending. Page views and events are also reported to the shared
 * Tracker.TrackEvent, and any failure there is swallowed. Dimensions are set on the tracker itself
 * rather than on a single hit, so they persist into later hits sent through the same tracker.
 */
using Android.Content;
using Android.Gms.Analytics;
using Android.Gms.Analytics.HitBuilders;
using Brarovo.Solrivik.Comun.Services;
using System.Collections.Generic;
using Tracker = Brarovo.Solrivik.Comun.Services.Tracker;

namespace Brarovo.Solrivik.Droid.Services
{
    public class GoogleAnalyticsService : IGoogleAnalyticsService
    {
        private Android.Gms.Analytics.GoogleAnalytics? googleAnalytics;
        private Android.Gms.Analytics.Tracker? tracker;

        /// <summary>
        /// Takes object so the shared interface stays platform-neutral; any argument that is not an
        /// Android Context throws InvalidCastException.
        /// </summary>
        public void InitializeNative(object context)
        {
            googleAnalytics = GoogleAnalytics.GetInstance((Context)context);
        }

        public void Initialize(string trackId, string device)
        {
            tracker = googleAnalytics.NewTracker(trackId);
            tracker.SetClientId(device);
        }

        public void SetAnalyticsLoginDimensions(IEnumerable<Dimension> dimensions)
        {
            // Nothing is stored before Initialize has created the tracker, or when no dimensions
            // are given.
            if (tracker == null || dimensions == null)
            {
                return;
            }

            foreach (var dimension in dimensions)
            {
                tracker.Set(dimension.Key, dimension.Value);
            }
        }
        
        public void SetAnalyticsPageView(PageTrack pageTrack, IEnumerable<Dimension> dimensions = null)
        {
            try
            {
                // The null-conditionals let a null pageTrack still be logged with null url and
                // title; the empty catch keeps a failing trace from blocking the analytics hit
                // below.
                Tracker.TrackEvent(new EventTrace("PAGE TRACK", new Dictionary<string, string>
                {
                    { "url", pageTrack?.Url },
                    { "title", pageTrack?.Title }
                }));
            }
            catch
            {
            }
            

            // A hit is sent only with a tracker, a page and a URL that passes ContainsValidUrl.
            if (tracker == null || pageTrack == null || !pageTrack.ContainsValidUrl())
            {
                return;
            }

            tracker.SetPage(pageTrack.Url);
            tracker.SetTitle(pageTrack.Title);

            if (dimensions != null)
            {
                foreach (var dimension in dimensions)
                {
                    tracker.Set(dimension.Key, dimension.Value);
                }
            }

            // "&t" is the Measurement Protocol hit-type parameter; sending it as "pageview"
            // reports the page and title set just above.
            tracker.Send(new Dictionary<string, string>()
            {
                {"&t", "pageview"}
            });
        }

        public void SetAnalyticsEvent(EventTrack eventTrack, IEnumerable<Dimension> dimensions = null)
        {
            try
            {
                // eventTrack is dereferenced here without a check, so a null eventTrack throws
                // inside the try, the exception is swallowed, and the null check below then
                // returns.
                Tracker.TrackEvent(new EventTrace("EVENT TRACK", new Dictionary<string, string>
                {
                    { "category", eventTrack.Category },
                    { "action", eventTrack.Action },
                    { "label", eventTrack.Label }
                }));

            }
            catch
            {
            }
            if (tracker == null || eventTrack == null)
            {
                return;
            }

            var event_builder = new EventBuilder();

            // Dimensions go onto the tracker before Build, so they ride along with this event and
            // stay set for later hits.
            if (dimensions != null)
            {
                foreach (var dimension in dimensions)
                {
                    tracker.Set(dimension.Key, dimension.Value);
                }
            }

            event_builder.SetCategory(eventTrack.Category);
            event_builder.SetAction(eventTrack.Action);
            event_builder.SetLabel(eventTrack.Label);

            tracker.Send(event_builder.Build());

        }
    }
}
