/*
 * An Entry with six bindable settings: padding, border colour, border width, corner radius and two
 * flags, Validate and IsSummited. Each CLR property only reads or writes its BindableProperty, so
 * styles, XAML and bindings can supply the values. Nothing in this class acts on them. All six
 * bind two-way by default, so a binding that sets no mode also writes the control's value back to
 * its source.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class TablonEntry : Entry
    {
        #region Bindable properties

        public static readonly BindableProperty PaddingProperty =
                 BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(TablonEntry), default(Thickness), BindingMode.TwoWay);

        /// <summary>
        /// The default colour is looked up only once, when the static fields are initialised.
        /// Application.Current and its ColorSilverTablon resource must therefore exist before this
        /// type is first used, and the resource must hold a Color to match the declared type.
        /// Changing the resource later leaves this default as it was.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(TablonEntry),
                                    Xamarin.Forms.Application.Current.Resources["ColorSilverTablon"], BindingMode.TwoWay);

        public static readonly BindableProperty BorderWidthProperty =
            BindableProperty.Create(nameof(BorderWidth), typeof(int), typeof(TablonEntry), 0, BindingMode.TwoWay);

        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(int), typeof(TablonEntry), 3, BindingMode.TwoWay);

        public static readonly BindableProperty ValidateProperty =
            BindableProperty.Create(nameof(Validate), typeof(bool), typeof(TablonEntry), false, BindingMode.TwoWay);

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

        public int CornerRadius
        {
            get { return (int)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public bool Validate
        {
            get { return (bool)GetValue(ValidateProperty); }
            set { SetValue(ValidateProperty, value); }
        }

        public bool IsSummited
        {
            get { return (bool)GetValue(IsSummitedProperty); }
            set { SetValue(IsSummitedProperty, value); }
        }

        #endregion Properties
    }
}
