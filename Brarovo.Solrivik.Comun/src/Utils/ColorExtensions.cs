/*
 * Converts a Xamarin.Forms Color, whose channels run from 0 to 1, to an #AARRGGBB hex string with
 * alpha first.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Utils
{
    public static class ColorExtensions
    {
        public static string GetHexString(this Color color)
        {
            // The cast truncates, so a channel of 0.5 gives 127 (7F), not 128.
            var red = (int)(color.R * 255);
            var green = (int)(color.G * 255);
            var blue = (int)(color.B * 255);
            var alpha = (int)(color.A * 255);

            return $"#{alpha:X2}{red:X2}{green:X2}{blue:X2}";
        }
    }
}
