/*
 * An Editor with a bindable Padding thickness, zero on every side by default and two-way unless a
 * binding sets its own mode. The property only stores the value.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class WeShareEditor : Editor
    {
        #region Bindable properties

        public static readonly BindableProperty PaddingProperty =
            BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(WeShareEntry), default(Thickness), BindingMode.TwoWay);

        #endregion Bindable properties

        #region Properties

        public Thickness Padding
        {
            get { return (Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }

        #endregion Properties

    }
}
