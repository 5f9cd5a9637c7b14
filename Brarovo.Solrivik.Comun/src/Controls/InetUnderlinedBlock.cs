/*
 * An UnderlinedBlock subclass adding nothing; its constructor only calls the base constructor.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class InetUnderlinedBlock : UnderlinedBlock
    {
        #region Public Constructors
        public InetUnderlinedBlock() : base()
        { }
        #endregion Public Constructors
    }
}
