// Stand-in for the Microsoft.AppCenter.Analytics package (not served here): events written to System.Diagnostics.Debug.
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace Microsoft.AppCenter.Analytics
{
    // Writes each event, with its properties, to Debug when App Center was started with this
    // service and analytics is enabled; sends nothing.
    public static class Analytics
    {
        static volatile bool enabled = true;

        public static Task SetEnabledAsync(bool enabled)
        {
            Analytics.enabled = enabled;
            return Task.CompletedTask;
        }

        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            if (!enabled || !AppCenter.IsStarted(typeof(Analytics)))
            {
                return;
            }
            var text = properties == null ? "" : string.Join(", ", properties.Select(p => $"{p.Key}={p.Value}"));
            Debug.WriteLine($"[Analytics] {name} ({text}) user={AppCenter.UserId}");
        }
    }
}
