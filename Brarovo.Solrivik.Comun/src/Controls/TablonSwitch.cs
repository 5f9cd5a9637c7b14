/*
 * A Switch whose constructor attaches, to each new instance, the effect resolved by its registered
 * name.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class TablonSwitch : Switch
    {
        public TablonSwitch() : base()
        {
            Effects.Add(Effect.Resolve("Brarovo.Inet.TablonSwitchTintColorEffect"));
        }
    }
}
