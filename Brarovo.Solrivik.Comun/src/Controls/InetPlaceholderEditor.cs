/*
 * A PlaceholderEditor subclass adding nothing; its constructor only calls the base constructor.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class InetPlaceholderEditor : PlaceholderEditor
    {
        #region Public Constructors
        public InetPlaceholderEditor() : base()
        {
        }
        #endregion Public Constructors
    }
}
