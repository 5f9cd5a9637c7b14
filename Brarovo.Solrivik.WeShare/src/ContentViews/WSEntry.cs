/*
 * Wraps a WeShareEntry and the error label in a vertical stack, with this view as the entry's
 * BindingContext. Text binds two-way, so typing reaches the page's source; Placeholder, Keyboard
 * and MaxLength flow one way into the entry. GetValue hands Text untrimmed to Validate.
 */
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.ContentViews
{
    /// <summary>
    /// Text field of the WeShare forms: a WeShareEntry with its placeholder and the error message
    /// under it.
    /// </summary>
    public class WSEntry : WSAbstractInput
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(WSEntry), null, BindingMode.TwoWay);

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(WSEntry), string.Empty, BindingMode.OneWay);

        public string Placeholder
        {
            get { return (string)GetValue(PlaceholderProperty); }
            set { SetValue(PlaceholderProperty, value); }
        }

        /// <summary>
        /// Keyboard.Default unless the page picks another, such as Keyboard.Numeric; it chooses the
        /// on-screen keyboard, and Validate still checks only for empty text.
        /// </summary>
        public static readonly BindableProperty KeyboardProperty = BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(WSEntry), Keyboard.Default, BindingMode.OneWay);

        public Keyboard Keyboard
        {
            get { return (Keyboard)GetValue(KeyboardProperty); }
            set { SetValue(KeyboardProperty, value); }
        }

        /// <summary>
        /// int.MaxValue leaves input effectively unlimited until the page sets a limit.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(WSEntry), int.MaxValue, BindingMode.OneWay);

        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        public WSEntry()
        {
            var entry = new WeShareEntry { BindingContext = this };
            entry.SetBinding(Entry.TextProperty, nameof(Text), BindingMode.TwoWay);
            entry.SetBinding(Entry.PlaceholderProperty, nameof(Placeholder));
            entry.SetBinding(InputView.KeyboardProperty, nameof(Keyboard));
            entry.SetBinding(InputView.MaxLengthProperty, nameof(MaxLength));

            Content = new StackLayout
            {
                Spacing = 0,
                Children = { entry, CreateErrorLabel() }
            };
        }

        public override string GetValue()
        {
            // Null and "" fail a Required check, while a string of spaces passes.
            return Text;
        }
    }
}
