/*
 * A BorderlessEntry with bindable padding, border colour, border width and two flags, Validate and
 * IsSummited, each two-way by default. The CLR properties only wrap GetValue and SetValue, so
 * styles, XAML and bindings can set the values. This class does not act on them itself.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class WeShareEntry : BorderlessEntry
    {
        #region Bindable properties

        public static readonly BindableProperty PaddingProperty =
                           BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(TablonEntry), default(Thickness), BindingMode.TwoWay);

        /// <summary>
        /// The default is read from the ColorBorderGrayWeShare application resource only once,
        /// during static initialisation. The application and that resource must exist before this
        /// type is first used, and the resource must hold a Color to match the declared type.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(TablonEntry),
                                    Xamarin.Forms.Application.Current.Resources["ColorBorderGrayWeShare"], BindingMode.TwoWay);

        /// <summary>
        /// Declared as an int, so border widths are whole units; the default is 0.
        /// </summary>
        public static readonly BindableProperty BorderWidthProperty =
            BindableProperty.Create(nameof(BorderWidth), typeof(int), typeof(TablonEntry), 0, BindingMode.TwoWay);

        public static readonly BindableProperty ValidateProperty =
            BindableProperty.Create(nameof(Validate), typeof(bool), typeof(TablonEntry), false, BindingMode.TwoWay);

        /// <summary>
        /// Both flags start false until a style, binding or setter changes them.
        /// </summary>
        public static readonly BindableProperty IsSummitedProperty =
            BindableProperty.Create(nameof(IsSummited), typeof(bool), typeof(TablonEntry), false, BindingMode.TwoWay);

        #endregion Bindable properties

        #region Properties

        public Thickness Padding
        {
            get { return (Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public int BorderWidth
        {
            get { return (int)GetValue(BorderWidthProperty); }
            set { SetValue(BorderWidthProperty, value); }
        }

        public bool Validate {
            get { return (bool)GetValue(ValidateProperty); }
            set { SetValue(ValidateProperty, value); }
        }

        public bool IsSummited {
            get { return (bool)GetValue(IsSummitedProperty); }
            set { SetValue(IsSummitedProperty, value); }
        }

        #endregion Properties
    }
}
