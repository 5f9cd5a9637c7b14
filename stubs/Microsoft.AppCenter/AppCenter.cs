// Stand-in for the Microsoft.AppCenter package (not served here): a local App Center that sends nothing.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

[assembly: InternalsVisibleTo("Microsoft.AppCenter.Analytics")]
[assembly: InternalsVisibleTo("Microsoft.AppCenter.Crashes")]

namespace Microsoft.AppCenter
{
    // Start records the services it was given; they report to System.Diagnostics.Debug only while
    // started. No app secret is checked and nothing leaves the phone.
    public static class AppCenter
    {
        static readonly object gate = new object();
        static readonly HashSet<Type> started = new HashSet<Type>();
        static bool configured;

        // True once Start has run.
        public static bool Configured
        {
            get { lock (gate) { return configured; } }
        }

        // The id that reports carry; null until set.
        internal static string UserId { get; private set; }

        // Enabled once started.
        public static Task<bool> IsEnabledAsync()
        {
            return Task.FromResult(Configured);
        }

        public static void Start(string appSecret, params Type[] services)
        {
            lock (gate)
            {
                configured = true;
                foreach (var service in services ?? new Type[0])
                {
                    if (service != null)
                    {
                        started.Add(service);
                    }
                }
            }
            Debug.WriteLine($"[AppCenter] started: {string.Join(", ", Array.ConvertAll(services ?? new Type[0], s => s?.Name))}");
        }

        public static void SetUserId(string userId)
        {
            UserId = userId;
            Debug.WriteLine($"[AppCenter] user id: {userId}");
        }

        internal static bool IsStarted(Type service)
        {
            lock (gate)
            {
                return started.Contains(service);
            }
        }
    }
}
