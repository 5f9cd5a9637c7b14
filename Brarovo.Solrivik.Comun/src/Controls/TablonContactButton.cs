/*
 * Declares a contact button derived from the header button, adding no behaviour of its own.
 */
namespace Brarovo.Solrivik.Comun.Controls
{
    public class TablonContactButton : TablonHeaderButton
    {
        #region Constructores

        public TablonContactButton() : base()
        {
        }

        #endregion
    }
}
