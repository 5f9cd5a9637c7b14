using System;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Effects
{
    /// <summary>
    /// Reports how far a list is scrolled: the platform effect calls RaiseOnScrollYChanged with the
    /// vertical offset of its first row.
    /// </summary>
    public class ListviewScrollPositionEffect : RoutingEffect
    {
        public event EventHandler<double> OnScrollYChanged;

        /// <summary>
        /// The name must match the effect the platform project registers, or the effect is ignored.
        /// </summary>
        public ListviewScrollPositionEffect() : base("Brarovo.Inet.ListviewScrollPositionEffect")
        {
        }

        public void RaiseOnScrollYChanged(double scrollY)
        {
            OnScrollYChanged?.Invoke(Element, scrollY);
        }
    }
}
