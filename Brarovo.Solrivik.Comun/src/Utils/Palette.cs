/*
 * Fixed Xamarin.Forms colors for navigation bars, frames, links and separators, created once when
 * the class is first used.
 */
namespace Brarovo.Solrivik.Comun.Utils
{
    public static class Palette
    {
        public static readonly Xamarin.Forms.Color ActiveLinkColor = Xamarin.Forms.Color.FromHex("CCCCCC");

        public static readonly Xamarin.Forms.Color InetNavigationBarColor = Xamarin.Forms.Color.FromHex("444444");
        public static readonly Xamarin.Forms.Color InetFrameColor = Xamarin.Forms.Color.White;

        /// <summary>
        /// The first Tablon pair repeats the Inet colors, while the second one gives a white bar
        /// with a black frame.
        /// </summary>
        public static readonly Xamarin.Forms.Color TablonFirstNavigationBarColor = Xamarin.Forms.Color.FromHex("444444");
        public static readonly Xamarin.Forms.Color TablonFirstFrameColor = Xamarin.Forms.Color.White;

        public static readonly Xamarin.Forms.Color TablonSecondNavigationBarColor = Xamarin.Forms.Color.White;
        public static readonly Xamarin.Forms.Color TablonSecondFrameColor = Xamarin.Forms.Color.Black;

        public static readonly Xamarin.Forms.Color TablonSeparatorColor = Xamarin.Forms.Color.FromHex("#E0E0E0");
    }
}
