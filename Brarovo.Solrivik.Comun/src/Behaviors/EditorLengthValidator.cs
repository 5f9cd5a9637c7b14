/*
 * Caps an Editor's text at MaxLength characters by dropping the final character whenever a text
 * change leaves the text too long.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Behaviors
{
    public class EditorLengthValidator : Behavior<Editor>
    {
        public int MaxLength { get; set; }

        protected override void OnAttachedTo(Editor bindable)
        {
            base.OnAttachedTo(bindable);
            if (bindable != null)
            {
                bindable.TextChanged += OnEntryTextChanged;
            }
        }

        protected override void OnDetachingFrom(Editor bindable)
        {
            base.OnDetachingFrom(bindable);
            if (bindable != null)
            {
                bindable.TextChanged -= OnEntryTextChanged;
            }
        }


        void OnEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            Editor entry = (Editor)sender;
            if (!string.IsNullOrEmpty(entry?.Text))
            {
                if (entry.Text.Length > MaxLength)
                {
                    var text = entry.Text;
                    // Only one character is removed per event, but assigning Text raises
                    // TextChanged again, so longer text is trimmed step by step. With MaxLength 5,
                    // pasting up to 7 characters trims to 6, then to 5. The trim is always at the
                    // end of the string, wherever the new text went.
                    text = text.Remove(text.Length - 1);
                    entry.Text = text;
                }
            }
        }
    }
}
