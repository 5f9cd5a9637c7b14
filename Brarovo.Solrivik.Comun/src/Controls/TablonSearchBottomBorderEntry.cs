/*
 * A DoneEntry subtype adding no members beyond an empty constructor.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class TablonSearchBottomBorderEntry : DoneEntry
    {
        public TablonSearchBottomBorderEntry()
        {
        }
    }
}
