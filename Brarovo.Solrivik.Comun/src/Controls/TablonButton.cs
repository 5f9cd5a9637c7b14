/*
 * Declares a plain Xamarin.Forms Button subtype with no added behaviour.
 */
namespace Brarovo.Solrivik.Comun.Controls
{
    public class TablonButton : Xamarin.Forms.Button
    {
        #region Constructores

        public TablonButton() : base()
        {
        }

        #endregion
    }
}
