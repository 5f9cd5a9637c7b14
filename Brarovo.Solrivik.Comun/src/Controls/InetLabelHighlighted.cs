/*
 * Derives from Label directly and adds nothing beyond a constructor calling the base.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class InetLabelHighlighted : Label
    {
        #region Public Constructors
        public InetLabelHighlighted() : base()
        {
        }
        #endregion Public Constructors
    }
}
