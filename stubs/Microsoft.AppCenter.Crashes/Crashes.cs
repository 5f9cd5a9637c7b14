// Stand-in for the Microsoft.AppCenter.Crashes package (not served here): handled errors written to System.Diagnostics.Debug.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Microsoft.AppCenter.Crashes
{
    // Writes each reported error, with its properties, to Debug when App Center was started with
    // this service; sends nothing.
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            if (!AppCenter.IsStarted(typeof(Crashes)))
            {
                return;
            }
            var text = properties == null ? "" : string.Join(", ", properties.Select(p => $"{p.Key}={p.Value}"));
            Debug.WriteLine($"[Crashes] {exception?.GetType().Name}: {exception?.Message} ({text}) user={AppCenter.UserId}");
        }
    }
}
