using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// Label in italic. Should be used as exception to on your style guide, specially in the case of translations. 
    /// </summary>
    /// <seealso cref="Xamarin.Forms.Label" />
    public class InetLabelItalic : InetLabel
    {
        #region Public Constructors
        /// <summary>
        /// Derives from InetLabel, so it inherits IsTightLabel and any InetLabel styling.
        /// </summary>
        public InetLabelItalic() : base()
        {
        }
        #endregion Public Constructors
    }
}
