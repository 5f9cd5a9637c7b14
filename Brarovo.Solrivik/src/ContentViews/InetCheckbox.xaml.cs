/*
 * Checkbox view whose inner XAML views bind to the control's own bindable properties: checked
 * state, text, link text and link command, error text and validity. IsChecked binds two-way by
 * default, so a user toggle flows back to the bound source. IsValid starts true, so a new control
 * shows no error state until a source sets it false. The wrapper properties only read and write
 * the bindable properties, so bindings and code see the same values.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.ContentViews
{
    /// <summary>
    /// Checkbox of the INET forms with its text and a link (e.g. to the legal conditions); while
    /// IsValid is false it shows TextError under it.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InetCheckbox : ContentView
    {
        /// <summary>
        /// TwoWay as the default mode means a binding that gives no explicit mode still writes the
        /// user's toggle back to the view model.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(InetCheckbox), false, BindingMode.TwoWay);

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(InetCheckbox), null);

        public static readonly BindableProperty LinkTextProperty =
            BindableProperty.Create(nameof(LinkText), typeof(string), typeof(InetCheckbox), null);

        public static readonly BindableProperty LinkClickedCommandProperty =
            BindableProperty.Create(nameof(LinkClickedCommand), typeof(ICommand), typeof(InetCheckbox), null);

        public static readonly BindableProperty TextErrorProperty =
            BindableProperty.Create(nameof(TextError), typeof(string), typeof(InetCheckbox), null);

        /// <summary>
        /// Defaults to true rather than false, so a form is treated as valid before any validation
        /// has run.
        /// </summary>
        public static readonly BindableProperty IsValidProperty =
            BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(InetCheckbox), true);

        public InetCheckbox()
        {
            // Must come first: InitializeComponent creates the named MainView field, which is null
            // until then.
            InitializeComponent();
            // The inner views bind to this control; the control's own BindingContext stays the
            // screen's, so bindings set on the InetCheckbox keep working.
            MainView.BindingContext = this;
        }

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public string LinkText
        {
            get => (string)GetValue(LinkTextProperty);
            set => SetValue(LinkTextProperty, value);
        }

        public ICommand LinkClickedCommand
        {
            get => (ICommand)GetValue(LinkClickedCommandProperty);
            set => SetValue(LinkClickedCommandProperty, value);
        }

        public string TextError
        {
            get => (string)GetValue(TextErrorProperty);
            set => SetValue(TextErrorProperty, value);
        }

        public bool IsValid
        {
            get => (bool)GetValue(IsValidProperty);
            set => SetValue(IsValidProperty, value);
        }
    }
}
