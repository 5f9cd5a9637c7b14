using Newtonsoft.Json.Linq;

namespace Brarovo.Solrivik.Comun.Utils
{
    public static class JObjectExtensions
    {
        /// <summary>
        /// Cast 'JObject obj' to 'TType' instance
        /// </summary>
        /// <returns>The cast.</returns>
        /// <param name="obj">Object.</param>
        /// <param name="key">Key.</param>
        /// <typeparam name="TType">The 1st type parameter.</typeparam>
        public static TType Cast<TType>(this JObject obj, string key)
        {
            // A null obj or a missing key gives default(TType) instead of throwing. The key must
            // match exactly, case included.
            var childToken = obj?.GetValue(key);
            return childToken == null ? default(TType) : childToken.ToObject<TType>();
        }
    }
}
