/*
 * A Button subtype with no added members; only its distinct type differs.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class TablonPopupButton : Button
    {
        #region Constructor

        public TablonPopupButton()
        {
        }

        #endregion Constructor
    }
}
