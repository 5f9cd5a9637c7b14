/*
 * A MultiLineLabel subclass adding nothing; its constructor only calls the base constructor.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class InetMultilineLabel : MultiLineLabel
    {
        #region Public Constructors
        public InetMultilineLabel() : base()
        {
        }
        #endregion Public Constructors
    }
}
