/*
 * Multi-line text input whose value is the two-way Text property. The inner Editor's text, focus
 * and unfocus events are forwarded to the base class's OnValueChanged, OnViewFocused and
 * OnViewUnFocused. GetBorder and GetTitleView hand the base the XAML border and title elements.
 * MainLayout is bound to the control so the XAML reads these properties.
 */
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Tablon.ContentViews
{
    /// <summary>
    /// Multi-line text field of the board forms, with the same title, border and validation
    /// message as TBEntry.
    /// </summary>
    public partial class TBEditor : TBAbstractInput
    {
        /// <summary>
        /// Default is null, not empty, so GetValue returns null until text is entered.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(TBEditor), null, BindingMode.TwoWay);

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(TBEditor), "", BindingMode.OneWay);

        public string Placeholder
        {
            get { return (string)GetValue(PlaceholderProperty); }
            set { SetValue(PlaceholderProperty, value); }
        }

        /// <summary>
        /// Checked by MaxLengthValidatorBehavior; 0 means no limit.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(TBEditor), 0, BindingMode.OneWay);

        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        public static readonly BindableProperty RequiredProperty = BindableProperty.Create(nameof(Required), typeof(bool), typeof(TBEditor), false, BindingMode.OneWay);

        public override bool Required
        {
            get { return (bool)GetValue(RequiredProperty); }
            set { SetValue(RequiredProperty, value); }
        }

        public static readonly BindableProperty ErrorMessageProperty = BindableProperty.Create(nameof(ErrorMessage), typeof(string), typeof(TBEditor), "", BindingMode.OneWay);

        public override string ErrorMessage
        {
            get { return (string)GetValue(ErrorMessageProperty); }
            set { SetValue(ErrorMessageProperty, value); }
        }

        /// <summary>
        /// Starts valid; two-way so a validation result flows back to the binding.
        /// </summary>
        public static readonly BindableProperty IsValidProperty = BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(TBEditor), true, BindingMode.TwoWay);

        public override bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }

        public TBEditor()
        {
            InitializeComponent();

            // The event's own old and new strings are forwarded, so the base sees both sides of
            // each edit.
            Editor.TextChanged += (sender, e) => OnValueChanged(e.OldTextValue, e.NewTextValue);
            // The original focus event arguments are passed on, unlike in the date picker, which
            // has none to pass.
            Editor.Focused += (sender, e) => OnViewFocused(e);
            Editor.Unfocused += (sender, e) => OnViewUnFocused(e);

            // The control becomes the context of its inner layout only, leaving its own
            // BindingContext inherited from its parent.
            MainLayout.BindingContext = this;
        }

        public override string GetValue()
        {
            // Returns Text as bound, which can be null rather than empty.
            return Text;
        }

        public override Border GetBorder()
        {
            return BorderLayout;
        }

        public override View GetTitleView() => TitleLayout;
    }
}
