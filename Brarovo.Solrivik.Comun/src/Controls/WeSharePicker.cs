/*
 * A CustomPicker subtype adding nothing beyond an empty constructor of its own.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class WeSharePicker : CustomPicker
    {
        #region Constructor

        public WeSharePicker()
        {
        }

        #endregion Constructor
    }
}
