using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Effects
{
    public class UnderlineLabelEffect : RoutingEffect
    {
        /// <summary>
        /// The name must match the effect the platform project registers, or the effect is ignored.
        /// </summary>
        public UnderlineLabelEffect() : base("Brarovo.Inet.UnderlineLabelEffect")
        {
        }
    }
}
