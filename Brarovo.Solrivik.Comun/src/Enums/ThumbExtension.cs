using System;

namespace Brarovo.Solrivik.Comun.Enums
{
    public static class ThumbExtension
    {
        /// <summary>
        /// Obtiene un string con el mapeo del valor del parametro thumb que enviamos a la peticion de KeepAlive
        /// </summary>
        /// <param name="thumb">valor de la enumeración <see cref="Thumb"/></param>
        /// <returns>string con el valor correspondiente de la enumeración Thumb</returns>
        public static string GetThumbStringParameter(this Thumb thumb)
        {
            // Each value becomes a query fragment that starts with "&", so it must be appended
            // after an existing query string.
            switch (thumb)
            {
                case Thumb.Thumb0: return "&thumb=0";
                case Thumb.Thumb1: return "&thumb=1";
                case Thumb.Thumb2: return "&thumb=2";
                case Thumb.Thumb3: return "&thumb=3";
                // Any value outside Thumb0 to Thumb3, such as a cast integer, throws.
                default:
                    throw new ArgumentOutOfRangeException(nameof(thumb), thumb, null);
            }
        }
    }
}
