/*
 * Attaches whichever platform effect is registered under this resolution id.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Effects
{
    public class InetButtonEffect : RoutingEffect
	{
		public InetButtonEffect() : base("Brarovo.Inet.InetButtonEffect")
		{
		}
	}
}
