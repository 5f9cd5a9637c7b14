/*
 * Holds one process-wide ITypefaceCache and creates a DefaultTypefaceCache on first read;
 * assigning a new cache purges the old one only when its type is exactly DefaultTypefaceCache.
 */
namespace Brarovo.Solrivik.Droid.Extensions
{
    public static class TypefaceCache
    {
        private static ITypefaceCache sharedCache;
        public static ITypefaceCache SharedCache
        {
            get
            {
                if (sharedCache == null)
                    sharedCache = new DefaultTypefaceCache();
                return sharedCache;
            }
            set
            {
                if (sharedCache != null && sharedCache.GetType() == typeof(DefaultTypefaceCache))
                    ((DefaultTypefaceCache)sharedCache).PurgeCache();
                sharedCache = value;
            }
        }
    }
}
