/*
 * A GeneralButton subclass that adds no members and only forwards to the base constructor.
 */
using Brarovo.Solrivik.Comun.Effects;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class InetButton : GeneralButton
    {
        #region Public Constructors
        public InetButton() : base()
        {
        }
        #endregion Public Constructors
    }
}
