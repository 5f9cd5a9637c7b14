/*
 * A HyperLinkLabel subtype whose static and instance constructors are both empty, so it behaves as
 * its base does.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class TablonHyperLinkLabel : HyperLinkLabel
    {
        #region Constructor

        static TablonHyperLinkLabel()
        {
        }

        public TablonHyperLinkLabel()
        {
        }

        #endregion Constructor
    }
}
