using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Effects
{
    public class EntryReadonlyEffect : RoutingEffect
    {
        /// <summary>
        /// The name must match the effect the platform project registers, or the effect is ignored.
        /// </summary>
        public EntryReadonlyEffect() : base("Brarovo.Inet.EntryReadonlyEffect")
        {
        }
    }
}
