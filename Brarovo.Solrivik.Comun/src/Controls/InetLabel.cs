/*
 * A Label subclass with an IsTightLabel flag, a plain property nothing here reads.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class InetLabel : Label
    {
        public bool IsTightLabel { get; set; }

        #region Public Constructors
        public InetLabel() : base()
        {
        }
        #endregion Public Constructors
    }
}
