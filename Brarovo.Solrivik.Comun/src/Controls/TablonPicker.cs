/*
 * A CustomPicker subtype adding nothing beyond an empty constructor of its own.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class TablonPicker : CustomPicker
    {
        #region Constructor

        public TablonPicker()
        {
        }

        #endregion Constructor
    }
}
