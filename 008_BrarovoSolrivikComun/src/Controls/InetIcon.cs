using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// An Image subclass with no added behaviour, usable as a separate style target.
    /// </summary>
    public class InetIcon : Image
    {
        #region Public Constructors
        public InetIcon() : base()
        {
        }
        #endregion Public Constructors
    }
}
