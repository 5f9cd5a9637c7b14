/*
 * Shows one rule as a row: a fixed-width mark label and a gray text label bound to Text.
 * UpdateMark derives the mark and its colour from IsValid. It runs once in the constructor and
 * again on each IsValid change.
 */
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ContentViews
{
    /// <summary>
    /// One password rule under a password field: its text, marked as met (✓, green) or not
    /// (✗, red) by IsValid.
    /// </summary>
    public class InetLabelRule : ContentView
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(InetLabelRule), null);

        /// <summary>
        /// The default is false, so a new rule shows as unmet until IsValid is set to true.
        /// </summary>
        public static readonly BindableProperty IsValidProperty =
            BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(InetLabelRule), false, propertyChanged: OnIsValidChanged);

        readonly InetLabel markLabel;

        public InetLabelRule()
        {
            markLabel = new InetLabel { WidthRequest = 20, VerticalOptions = LayoutOptions.Center };

            var textLabel = new InetLabel { Style = Application.Current.Resources["InetLabelGrayStyle"] as Style };
            textLabel.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));

            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { markLabel, textLabel } };
            // The change callback does not run for the default value, so without this call the
            // mark label would start empty.
            UpdateMark();
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public bool IsValid
        {
            get => (bool)GetValue(IsValidProperty);
            set => SetValue(IsValidProperty, value);
        }

        static void OnIsValidChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((InetLabelRule)bindable).UpdateMark();
        }

        void UpdateMark()
        {
            markLabel.Text = IsValid ? "✓" : "✗";
            // The colours come from the application resources "ColorGreenSwitchToggled" and
            // "ColorRedTablon" and are cast to Color.
            markLabel.TextColor = IsValid ? (Color)Application.Current.Resources["ColorGreenSwitchToggled"] : (Color)Application.Current.Resources["ColorRedTablon"];
        }
    }
}
