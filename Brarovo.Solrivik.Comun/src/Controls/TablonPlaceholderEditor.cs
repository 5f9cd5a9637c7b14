/*
 * Declares a placeholder editor subtype with no added behaviour.
 */
namespace Brarovo.Solrivik.Comun.Controls
{
    public class TablonPlaceholderEditor : PlaceholderEditor
    {
        #region Constructores

        public TablonPlaceholderEditor() : base()
        {
        }

        #endregion
    }
}
