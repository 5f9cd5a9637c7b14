/*
 * Derives from Label directly, not InetLabel, and adds nothing beyond a base constructor.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class InetLabelBold : Label
    {
        #region Public Constructors
        public InetLabelBold() : base()
        {
        }
        #endregion Public Constructors
    }
}
