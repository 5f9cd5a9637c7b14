/*
 * A DoneEntry subclass adding nothing; its constructor only calls the base constructor.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class InetSearchEntry : DoneEntry
    {
        #region Public Constructors
        public InetSearchEntry() : base()
        {
        }
        #endregion Public Constructors
    }
}
