/*
 * A Button subtype with no added members; only its distinct type sets it apart.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class TablonInfoButton : Button
    {
        #region Constructor

        public TablonInfoButton()
        {
        }

        #endregion Constructor
    }
}
