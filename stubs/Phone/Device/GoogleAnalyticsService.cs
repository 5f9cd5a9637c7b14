// Stand-in for the Android head's Services/GoogleAnalyticsService.cs: the tracker and its hits. The phone sends
// nothing: each hit the tracker would send is kept in Hits (page views and events with the tracker's fields).
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Services;

namespace Solrivik.Phone.Droid
{
    /// <summary>
    /// Keeps analytics hits in the static Hits list instead of sending them. Initialize builds the
    /// tracker fields only after InitializeNative has run, and login dimensions are merged into
    /// those fields. Send copies every tracker field into each page-view or event hit and adds it
    /// under a lock.
    /// </summary>
    public class GoogleAnalyticsService : IGoogleAnalyticsService
    {
        bool native;
        Dictionary<string, string> tracker;

        public static List<Dictionary<string, string>> Hits { get; } = new List<Dictionary<string, string>>();

        public void InitializeNative(object context)
        {
            native = true;
        }

        public void Initialize(string trackId, string device)
        {
            if (native)
            {
                tracker = new Dictionary<string, string> { ["&tid"] = trackId, ["&cid"] = device };
            }
        }

        public void SetAnalyticsLoginDimensions(IEnumerable<Dimension> dimensions)
        {
            if (tracker == null || dimensions == null)
            {
                return;
            }
            foreach (var dimension in dimensions)
            {
                tracker[dimension.Key] = dimension.Value;
            }
        }

        public void SetAnalyticsPageView(PageTrack pageTrack)
        {
            try
            {
                Tracker.TrackEvent(new EventTrace("PAGE TRACK", new Dictionary<string, string> { { "url", pageTrack?.Url }, { "title", pageTrack?.Title } }));
            }
            catch
            {
            }
            if (tracker == null || pageTrack == null || !pageTrack.ContainsValidUrl())
            {
                return;
            }
            tracker["&dp"] = pageTrack.Url;
            tracker["&dt"] = pageTrack.Title;
            Send(new Dictionary<string, string> { ["&t"] = "pageview" });
        }

        public void SetAnalyticsEvent(EventTrack eventTrack)
        {
            try
            {
                Tracker.TrackEvent(new EventTrace("EVENT TRACK", new Dictionary<string, string> { { "category", eventTrack.Category }, { "action", eventTrack.Action }, { "label", eventTrack.Label } }));
            }
            catch
            {
            }
            if (tracker == null || eventTrack == null)
            {
                return;
            }
            Send(new Dictionary<string, string> { ["&t"] = "event", ["&ec"] = eventTrack.Category, ["&ea"] = eventTrack.Action, ["&el"] = eventTrack.Label });
        }

        void Send(Dictionary<string, string> hit)
        {
            foreach (var field in tracker)
            {
                hit[field.Key] = field.Value;
            }
            lock (Hits)
            {
                Hits.Add(hit);
            }
        }
    }
}
