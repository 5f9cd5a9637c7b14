/*
 * Wraps an entry, an underline and a password toggle image, and binds these inner views to the
 * control's own properties. IsValid recolours the underline. IsPassword, PasswordToggleIsVisible
 * and PasswordToggleIsActive together decide whether the text is masked and which toggle image
 * shows. A tap on the toggle flips PasswordToggleIsActive, and that change triggers the same
 * recomputation.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.ContentViews
{
    /// <summary>
    /// Underlined entry of the INET forms: while IsValid is false it shows TextError under the
    /// field and underlines it in red. A password field may show a toggle that reveals the text.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InetEntry : ContentView
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(InetEntry), null, BindingMode.TwoWay);

        public static readonly BindableProperty PlaceholderProperty =
            BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(InetEntry), null);

        public static readonly BindableProperty TextErrorProperty =
            BindableProperty.Create(nameof(TextError), typeof(string), typeof(InetEntry), null);

        /// <summary>
        /// The default is true. Its callback changes only the underline colour.
        /// </summary>
        public static readonly BindableProperty IsValidProperty =
            BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(InetEntry), true, propertyChanged: OnIsValidChanged);

        /// <summary>
        /// This callback is shared with PasswordToggleIsVisible and PasswordToggleIsActive, so a
        /// change to any of the three recomputes the inner entry's masking. No callback runs for
        /// default values, so the inner entry keeps its own masking until one of them changes.
        /// </summary>
        public static readonly BindableProperty IsPasswordProperty =
            BindableProperty.Create(nameof(IsPassword), typeof(bool), typeof(InetEntry), false, propertyChanged: OnPasswordChanged);

        public static readonly BindableProperty IsEnabledEntryProperty =
            BindableProperty.Create(nameof(IsEnabledEntry), typeof(bool), typeof(InetEntry), true);

        public static readonly BindableProperty PasswordToggleIsVisibleProperty =
            BindableProperty.Create(nameof(PasswordToggleIsVisible), typeof(bool), typeof(InetEntry), false, propertyChanged: OnPasswordChanged);

        /// <summary>
        /// True while the toggle hides the password.
        /// </summary>
        public static readonly BindableProperty PasswordToggleIsActiveProperty =
            BindableProperty.Create(nameof(PasswordToggleIsActive), typeof(bool), typeof(InetEntry), false, propertyChanged: OnPasswordChanged);

        public InetEntry()
        {
            InitializeComponent();
            // The inner views bind to this control; the control's own BindingContext stays the
            // screen's, so bindings set on the InetEntry keep working.
            MainView.BindingContext = this;
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public string Placeholder
        {
            get => (string)GetValue(PlaceholderProperty);
            set => SetValue(PlaceholderProperty, value);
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

        public bool IsPassword
        {
            get => (bool)GetValue(IsPasswordProperty);
            set => SetValue(IsPasswordProperty, value);
        }

        public bool IsEnabledEntry
        {
            get => (bool)GetValue(IsEnabledEntryProperty);
            set => SetValue(IsEnabledEntryProperty, value);
        }

        public bool PasswordToggleIsVisible
        {
            get => (bool)GetValue(PasswordToggleIsVisibleProperty);
            set => SetValue(PasswordToggleIsVisibleProperty, value);
        }

        public bool PasswordToggleIsActive
        {
            get => (bool)GetValue(PasswordToggleIsActiveProperty);
            set => SetValue(PasswordToggleIsActiveProperty, value);
        }

        static void OnIsValidChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var inetEntry = (InetEntry)bindable;
            // False gives the "ColorRedTablon" resource colour and true gives black. The colour is
            // applied only on a change, so the initial black must come from the markup.
            inetEntry.Underline.Color = (bool)newValue ? Color.Black : (Color)Application.Current.Resources["ColorRedTablon"];
        }

        static void OnPasswordChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var inetEntry = (InetEntry)bindable;
            // With the toggle shown, the password is hidden only while the toggle is active.
            inetEntry.Entry.IsPassword = inetEntry.PasswordToggleIsVisible ? inetEntry.PasswordToggleIsActive : inetEntry.IsPassword;
            // The image follows the computed masking. For example, with the toggle visible and
            // inactive, Entry.IsPassword is false, so the text shows and "ic_password_hide"
            // appears. A tap makes the toggle active, which masks the text and shows
            // "ic_password_show". While the toggle is visible, IsPassword itself is ignored.
            inetEntry.PasswordToggleImage.Source = inetEntry.Entry.IsPassword ? "ic_password_show" : "ic_password_hide";
        }

        void OnPasswordToggleTapped(object sender, System.EventArgs e)
        {
            // Only the property is flipped here; its change callback updates the entry and the
            // image.
            PasswordToggleIsActive = !PasswordToggleIsActive;
        }
    }
}
