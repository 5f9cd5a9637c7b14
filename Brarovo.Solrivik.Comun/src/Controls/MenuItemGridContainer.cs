/*
 * Declares a Grid subtype used as a container that adds nothing to Grid.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class MenuItemGridContainer : Grid
    {
        public MenuItemGridContainer() : base()
        {
        }
    }
}
