/*
 * A plain Label subtype with no members beyond an empty constructor.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class TablonLabelBold : Label
    {
        public TablonLabelBold()
        {
        }
    }
}
