using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Effects
{
    /// <summary>
    /// Pads a layout away from the screen's unsafe area (status bar, notch) on the sides that
    /// SafeAreaOptions names.
    /// </summary>
    public class SafeAreaPaddingEffect : RoutingEffect
    {
        public SafeAreaOptions SafeAreaOptions { get; set; }

        /// <summary>
        /// The name must match the effect the platform project registers, or the effect is ignored.
        /// </summary>
        public SafeAreaPaddingEffect() : base("Brarovo.Inet.SafeAreaPaddingEffect")
        {
        }
    }
}
