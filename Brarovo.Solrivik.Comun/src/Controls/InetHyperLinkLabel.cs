/*
 * A HyperLinkLabel subclass whose static and instance constructors are both empty, so it adds
 * nothing to its base.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class InetHyperLinkLabel : HyperLinkLabel
    {
        #region Statics
        static InetHyperLinkLabel()
        {
        }
        #endregion

        #region Constructor

        public InetHyperLinkLabel() : base()
        {
        }

        #endregion Constructor

    }
}
