/*
 * A DoneEntry subtype with no members of its own beyond an empty constructor.
 */
using Brarovo.Solrivik.Comun.Effects;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class TablonSearchEntry : DoneEntry
    {
        public TablonSearchEntry()
        {
        }
    }
}
