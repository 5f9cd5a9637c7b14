/*
 * A tappable checkbox view with bindable checked state, border color and check image, where each
 * tap inverts the checked state.
 */
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Comun.ContentViews
{
    public partial class Checkbox : ContentView
    {
        /// <summary>
        /// Two-way by default, so a binding on IsChecked pushes each tap's change back to its
        /// source without an explicit mode.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty =
                BindableProperty.Create("IsChecked", typeof(bool), typeof(Checkbox), default(bool), BindingMode.TwoWay);
        public static readonly BindableProperty BorderColorProperty =
                BindableProperty.Create("BorderColor", typeof(Color), typeof(Checkbox), Color.Black);
        public static readonly BindableProperty SourceCheckProperty =
                BindableProperty.Create("SourceCheck", typeof(string), typeof(Checkbox), "ic_checkbox_checked.png", BindingMode.OneWay);

        public bool IsChecked { get { return (bool)GetValue(IsCheckedProperty); } set { SetValue(IsCheckedProperty, value); } }
        public Color BorderColor { get { return (Color)GetValue(BorderColorProperty); } set { SetValue(BorderColorProperty, value); } }
        public string SourceCheck { get { return (string)GetValue(SourceCheckProperty); } set { SetValue(SourceCheckProperty, value); } }

        public Checkbox()
        {
            InitializeComponent();
            // Inner bindings under MainView then resolve against this control's properties rather
            // than the inherited binding context.
            MainView.BindingContext = this;
            TapGestureRecognizer.Tapped += delegate
            {
                // Going through the property setter calls SetValue, so bound targets and sources
                // see every toggle.
                IsChecked = !IsChecked;
            };
        }
    }
}
