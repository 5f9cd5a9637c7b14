/*
 * A StackLayout subtype with no added members; only its distinct type differs.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class TablonListSeparator : StackLayout
    {
        public TablonListSeparator()
        {
        }
    }
}
