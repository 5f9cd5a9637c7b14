/*
 * Derives from Label directly and adds nothing beyond a constructor calling the base.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class InetLabelError : Label
    {
        #region Public Constructors
        public InetLabelError() : base()
        {
        }
        #endregion Public Constructors
    }
}
