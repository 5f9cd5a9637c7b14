using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Effects
{
    public class CenterTextEffect : RoutingEffect
    {
        /// <summary>
        /// The name must match the effect the platform project registers, or the effect is ignored.
        /// </summary>
        public CenterTextEffect() : base("Brarovo.Inet.CenterTextEffect")
        {
        }
    }
}
