/*
 * Bindable check box input for the board forms. IsChecked is the single source of its value. The
 * property's change callback maps the old and new states through ToValue and passes them to
 * OnValueChanged. GetValue applies the same mapping, so what is reported on a change matches what
 * is later read. The constructor points the link label's command at LinkAction. It also makes the
 * control the binding context of MainLayout, so the XAML elements read these bindable properties.
 */
using System;
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Tablon.ContentViews
{
    /// <summary>
    /// Check box with a text and an optional link (e.g. to the conditions) whose tap runs
    /// LinkAction. Its value is "true" while checked and empty otherwise, so a required box must
    /// be checked.
    /// </summary>
    public partial class TBCheckbox : TBAbstractInput
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(TBCheckbox), "", BindingMode.OneWay);

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public static readonly BindableProperty LinkTextProperty = BindableProperty.Create(nameof(LinkText), typeof(string), typeof(TBCheckbox), null, BindingMode.OneWay);

        public string LinkText
        {
            get { return (string)GetValue(LinkTextProperty); }
            set { SetValue(LinkTextProperty, value); }
        }

        public static readonly BindableProperty LinesProperty = BindableProperty.Create(nameof(Lines), typeof(int), typeof(TBCheckbox), 0, BindingMode.OneWay);

        public int Lines
        {
            get { return (int)GetValue(LinesProperty); }
            set { SetValue(LinesProperty, value); }
        }

        /// <summary>
        /// Two-way so a tap reaches the bound model. The callback runs only when the stored value
        /// actually changes, and it reports strings, not booleans: checking an unchecked box
        /// reports old "" and new "true".
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(TBCheckbox), false, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((TBCheckbox)bindable).OnValueChanged(ToValue((bool)oldValue), ToValue((bool)newValue)));

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public static readonly BindableProperty RequiredProperty = BindableProperty.Create(nameof(Required), typeof(bool), typeof(TBCheckbox), false, BindingMode.OneWay);

        public override bool Required
        {
            get { return (bool)GetValue(RequiredProperty); }
            set { SetValue(RequiredProperty, value); }
        }

        public static readonly BindableProperty ErrorMessageProperty = BindableProperty.Create(nameof(ErrorMessage), typeof(string), typeof(TBCheckbox), "", BindingMode.OneWay);

        public override string ErrorMessage
        {
            get { return (string)GetValue(ErrorMessageProperty); }
            set { SetValue(ErrorMessageProperty, value); }
        }

        /// <summary>
        /// Starts valid and is two-way, so a validation result set on the control flows back to its
        /// binding.
        /// </summary>
        public static readonly BindableProperty IsValidProperty = BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(TBCheckbox), true, BindingMode.TwoWay);

        public override bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }

        /// <summary>
        /// Run when the link text is tapped.
        /// </summary>
        public Action LinkAction { get; set; }

        public TBCheckbox()
        {
            InitializeComponent();

            // The lambda reads LinkAction at tap time, so it may be set or replaced after
            // construction; while it is null a tap does nothing.
            LinkLabel.NavigateCommand = new Command(() => LinkAction?.Invoke());

            // Only the inner layout gets this context; the control's own BindingContext is still
            // inherited from its parent.
            MainLayout.BindingContext = this;
        }

        private static string ToValue(bool isChecked)
        {
            return isChecked ? "true" : string.Empty;
        }

        public override string GetValue()
        {
            return ToValue(IsChecked);
        }

        public override Border GetBorder()
        {
            return BorderLayout;
        }
    }
}
