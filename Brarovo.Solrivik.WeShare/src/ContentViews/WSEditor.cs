/*
 * Wraps a WeShareEditor and the error label in a vertical stack, with this view as the editor's
 * BindingContext, so the text, placeholder, font size and length limit all bind to this view's
 * properties. Only Text binds two-way, so typed text reaches the page's source; the other values
 * only flow into the editor.
 */
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.ContentViews
{
    /// <summary>
    /// Multi-line text field of the WeShare forms: a WeShareEditor with its placeholder and the
    /// error message under it.
    /// </summary>
    public class WSEditor : WSAbstractInput
    {
        /// <summary>
        /// Null by default; Validate treats null and "" alike, so a Required editor fails until
        /// text is typed, while whitespace alone counts as a value.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(WSEditor), null, BindingMode.TwoWay);

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(WSEditor), string.Empty, BindingMode.OneWay);

        public string Placeholder
        {
            get { return (string)GetValue(PlaceholderProperty); }
            set { SetValue(PlaceholderProperty, value); }
        }

        /// <summary>
        /// Size of the editor's text and placeholder.
        /// </summary>
        public static readonly BindableProperty PlaceholderSizeProperty = BindableProperty.Create(nameof(PlaceholderSize), typeof(double), typeof(WSEditor), 16d, BindingMode.OneWay);

        public double PlaceholderSize
        {
            get { return (double)GetValue(PlaceholderSizeProperty); }
            set { SetValue(PlaceholderSizeProperty, value); }
        }

        /// <summary>
        /// int.MaxValue leaves typing effectively unlimited until the page sets a smaller limit.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(WSEditor), int.MaxValue, BindingMode.OneWay);

        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        public WSEditor()
        {
            // FillAndExpand lets the editor take the height left over in the stack above the error
            // label.
            var editor = new WeShareEditor { BindingContext = this, VerticalOptions = LayoutOptions.FillAndExpand };
            editor.SetBinding(Editor.TextProperty, nameof(Text), BindingMode.TwoWay);
            editor.SetBinding(Editor.PlaceholderProperty, nameof(Placeholder));
            editor.SetBinding(Editor.FontSizeProperty, nameof(PlaceholderSize));
            editor.SetBinding(InputView.MaxLengthProperty, nameof(MaxLength));

            Content = new StackLayout
            {
                Spacing = 0,
                Children = { editor, CreateErrorLabel() }
            };
        }

        /// <summary>
        /// Returned as it stands, untrimmed, so Validate sees exactly what was typed.
        /// </summary>
        public override string GetValue()
        {
            return Text;
        }
    }
}
