/*
 * Stacks a borderless editor that grows with its text, a one-unit underline and an error label
 * that starts hidden. Text is bound two-way to the inner editor, and TextError is bound to the
 * label. Only a change to IsValid touches the visuals: it shows or hides the label and turns the
 * underline black or red.
 */
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ContentViews
{
    /// <summary>
    /// Multi-line text field of the INET forms, as InetEntry: while IsValid is false it shows
    /// TextError under the field and underlines it in red.
    /// </summary>
    public class InetEditor : ContentView
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(InetEditor), null, BindingMode.TwoWay);

        public static readonly BindableProperty TextErrorProperty =
            BindableProperty.Create(nameof(TextError), typeof(string), typeof(InetEditor), null);

        /// <summary>
        /// The default is true, and the change callback runs only when the value really changes.
        /// The constructor therefore builds the valid look itself: a hidden label and a black
        /// underline.
        /// </summary>
        public static readonly BindableProperty IsValidProperty =
            BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(InetEditor), true, propertyChanged: OnIsValidChanged);

        readonly BoxView underline;
        readonly InetLabel errorLabel;

        public InetEditor()
        {
            var editor = new BorderlessEditor { AutoSize = EditorAutoSizeOption.TextChanges };
            // The binding's source is this control and not the BindingContext. Text typed in the
            // editor reaches Text, and Text set from outside reaches the editor, whatever context
            // the screen gives the control.
            editor.SetBinding(Editor.TextProperty, new Binding(nameof(Text), BindingMode.TwoWay, source: this));

            underline = new BoxView { HeightRequest = 1, Color = Color.Black };

            errorLabel = new InetLabel { IsVisible = false, Style = Application.Current.Resources["InetLabelErrorStyle"] as Style };
            errorLabel.SetBinding(Label.TextProperty, new Binding(nameof(TextError), source: this));

            Content = new StackLayout { Spacing = 2, Children = { editor, underline, errorLabel } };
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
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

        static void OnIsValidChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var inetEditor = (InetEditor)bindable;
            var isValid = (bool)newValue;
            inetEditor.errorLabel.IsVisible = !isValid;
            // An invalid field takes its red from the application resource "ColorRedTablon"; a
            // valid field goes back to plain black.
            inetEditor.underline.Color = isValid ? Color.Black : (Color)Application.Current.Resources["ColorRedTablon"];
        }
    }
}
