using System;
using System.Threading;
using Android.App;
using Com.Google.Android.Exoplayer2.Upstream.Cache;

namespace Brarovo.Solrivik.Droid.Helpers
{
    /// <summary>
    /// Helper to instanciate audio cache system
    /// </summary>
    public static class SimpleCacheHelper
    {
        /// <summary>
        /// The local storage
        /// </summary>
        public static SimpleCache Cache => lazyCacheInstance.Value;
        /// <summary>
        /// PublicationOnly lets racing threads each build a cache, but only the first one built is
        /// kept and returned.
        /// </summary>
        private static readonly Lazy<SimpleCache> lazyCacheInstance = new Lazy<SimpleCache>(() =>
        {
            // The eviction limit is 25 MiB, which is 26,214,400 bytes; the least recently used
            // entries go first.
            return new SimpleCache(Application.Context.CacheDir, new LeastRecentlyUsedCacheEvictor(1024 * 1024 * 25));
        }, LazyThreadSafetyMode.PublicationOnly);
    }
}
