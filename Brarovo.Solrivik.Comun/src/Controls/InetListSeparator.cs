/*
 * A Grid subclass with no members of its own, only a base-calling constructor.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class InetListSeparator : Grid
    {
        #region Public Constructors
        public InetListSeparator() : base()
        {
        }
        #endregion Public Constructors
    }
}
