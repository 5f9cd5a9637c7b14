/*
 * Single-line text input whose value is the two-way Text property, with a bindable keyboard type
 * and length limit. The inner Entry's text, focus and unfocus events are forwarded to the base
 * class's OnValueChanged, OnViewFocused and OnViewUnFocused. GetBorder and GetTitleView give the
 * base the XAML border and title elements. MainLayout is bound to the control so the XAML reads
 * these properties.
 */
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Tablon.ContentViews
{
    /// <summary>
    /// Text field of the board forms: the placeholder is the field's title, which the
    /// TitleAnimationBehavior moves up while the field is in use.
    /// </summary>
    public partial class TBEntry : TBAbstractInput
    {
        /// <summary>
        /// Default is null, not empty, so GetValue returns null until text is entered.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(TBEntry), null, BindingMode.TwoWay);

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(TBEntry), "", BindingMode.OneWay);

        public string Placeholder
        {
            get { return (string)GetValue(PlaceholderProperty); }
            set { SetValue(PlaceholderProperty, value); }
        }

        /// <summary>
        /// Keyboard.Default unless set, e.g. a numeric or e-mail keyboard for the matching fields.
        /// </summary>
        public static readonly BindableProperty KeyboardProperty = BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(TBEntry), Keyboard.Default, BindingMode.OneWay);

        public Keyboard Keyboard
        {
            get { return (Keyboard)GetValue(KeyboardProperty); }
            set { SetValue(KeyboardProperty, value); }
        }

        /// <summary>
        /// Checked by MaxLengthValidatorBehavior; 0 means no limit.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(TBEntry), 0, BindingMode.OneWay);

        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        public static readonly BindableProperty RequiredProperty = BindableProperty.Create(nameof(Required), typeof(bool), typeof(TBEntry), false, BindingMode.OneWay);

        public override bool Required
        {
            get { return (bool)GetValue(RequiredProperty); }
            set { SetValue(RequiredProperty, value); }
        }

        public static readonly BindableProperty ErrorMessageProperty = BindableProperty.Create(nameof(ErrorMessage), typeof(string), typeof(TBEntry), "", BindingMode.OneWay);

        public override string ErrorMessage
        {
            get { return (string)GetValue(ErrorMessageProperty); }
            set { SetValue(ErrorMessageProperty, value); }
        }

        /// <summary>
        /// Starts valid; two-way so a validation result flows back to the binding.
        /// </summary>
        public static readonly BindableProperty IsValidProperty = BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(TBEntry), true, BindingMode.TwoWay);

        public override bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }

        public TBEntry()
        {
            InitializeComponent();

            // Old and new text come from the event itself, so each edit is reported with both
            // sides.
            Entry.TextChanged += (sender, e) => OnValueChanged(e.OldTextValue, e.NewTextValue);
            Entry.Focused += (sender, e) => OnViewFocused(e);
            Entry.Unfocused += (sender, e) => OnViewUnFocused(e);

            // Only the inner layout gets the control as context; the control's own BindingContext
            // stays inherited from its parent.
            MainLayout.BindingContext = this;
        }

        public override string GetValue()
        {
            // Returns Text as bound, which is null before any input.
            return Text;
        }

        public override Border GetBorder()
        {
            return BorderLayout;
        }

        /// <summary>
        /// The XAML title element, exposed through the base class override.
        /// </summary>
        public override View GetTitleView() => TitleLayout;
    }
}
