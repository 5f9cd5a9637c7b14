/*
 * Draws a CheckBox and a label side by side in a horizontal stack whose tap gesture handles the
 * touches. The CheckBox ignores input, so a tap on the box or the text lands on the stack's
 * gesture, and OnTapped flips IsChecked. The CheckBox shows the new state through its binding, and
 * because IsChecked binds two-way by default, the page's source receives it too before the command
 * runs.
 */
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.ContentViews
{
    /// <summary>
    /// A check box with its text. A tap on the box or the text toggles IsChecked and then runs
    /// CheckBoxTapCommand with CheckBoxTapCommandParameter.
    /// </summary>
    public class WSCheckbox : ContentView
    {
        /// <summary>
        /// Two-way by default, so a page binding written without a mode still receives the value
        /// OnTapped writes.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(WSCheckbox), false, BindingMode.TwoWay);

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(WSCheckbox), string.Empty, BindingMode.OneWay);

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(WSCheckbox), 14d, BindingMode.OneWay);

        public double FontSize
        {
            get { return (double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        public static readonly BindableProperty CheckBoxTapCommandProperty = BindableProperty.Create(nameof(CheckBoxTapCommand), typeof(ICommand), typeof(WSCheckbox), null, BindingMode.OneWay);

        public ICommand CheckBoxTapCommand
        {
            get { return (ICommand)GetValue(CheckBoxTapCommandProperty); }
            set { SetValue(CheckBoxTapCommandProperty, value); }
        }

        public static readonly BindableProperty CheckBoxTapCommandParameterProperty = BindableProperty.Create(nameof(CheckBoxTapCommandParameter), typeof(object), typeof(WSCheckbox), null, BindingMode.OneWay);

        public object CheckBoxTapCommandParameter
        {
            get { return GetValue(CheckBoxTapCommandParameterProperty); }
            set { SetValue(CheckBoxTapCommandParameterProperty, value); }
        }

        public WSCheckbox()
        {
            // InputTransparent passes touches on the box through to the layout's gesture, so a
            // toggle on the box goes through OnTapped and runs the command just as a tap on the
            // text does.
            var checkBox = new CheckBox { BindingContext = this, InputTransparent = true, VerticalOptions = LayoutOptions.Center };
            checkBox.SetBinding(CheckBox.IsCheckedProperty, nameof(IsChecked));

            var label = new WeShareLabel { BindingContext = this, VerticalOptions = LayoutOptions.Center };
            label.SetBinding(Label.TextProperty, nameof(Text));
            label.SetBinding(Label.FontSizeProperty, nameof(FontSize));

            var layout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { checkBox, label }
            };
            // The recognizer sits on the stack rather than on either child, so one handler serves
            // both the box and the label.
            layout.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(OnTapped) });
            Content = layout;
        }

        private void OnTapped()
        {
            // Flips first and then asks the command: false becomes true, and the command runs with
            // CheckBoxTapCommandParameter while the new value is already in place. When CanExecute
            // returns false, or no command is set, the box still toggles and nothing else runs.
            IsChecked = !IsChecked;
            if (CheckBoxTapCommand != null && CheckBoxTapCommand.CanExecute(CheckBoxTapCommandParameter))
            {
                CheckBoxTapCommand.Execute(CheckBoxTapCommandParameter);
            }
        }
    }
}
