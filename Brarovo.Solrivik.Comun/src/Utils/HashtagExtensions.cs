namespace Brarovo.Solrivik.Comun.Utils
{
    public static class HashtagExtensions
    {
        /// <summary>
        /// Comprueba si un texto inicia con '#'
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static bool IsHashtagText(this string text)
        {
            // Null and empty are never hashtag text. The ordinal check ignores culture.
            return !string.IsNullOrEmpty(text) && text.StartsWith("#", System.StringComparison.Ordinal);
        }

        /// <summary>
        /// Quita la almohadilla de un texto
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string RemoveHashtag(this string text)
        {
            // Removes one '#' only, so "##a" becomes "#a".
            return IsHashtagText(text) ? text.Remove(0, 1): text;
        }

        /// <summary>
        /// Añade la almohadilla si el texto no la tiene
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string AddHashtag(this string text)
        {
            // Empty text becomes "#". text must not be null: null is not hashtag text, so it
            // reaches Insert.
            return !IsHashtagText(text) ? text.Insert(0, "#") : text;
        }
    }

}
