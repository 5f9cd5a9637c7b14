/*
 * A MultiLineLabel subtype whose only override passes every property change straight to the base
 * handler, so it behaves as its base does.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class TablonLabel : MultiLineLabel
    {
        #region constructor

        public TablonLabel()
            : base()
        {
        }

        #endregion constructor

        #region override

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
        }

        #endregion override
    }
}
