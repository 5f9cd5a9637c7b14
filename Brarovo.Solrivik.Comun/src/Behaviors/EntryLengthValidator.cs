/*
 * Entry counterpart of the Editor cap: on each text change longer than MaxLength, it drops the
 * final character and writes the text back.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Behaviors
{
    public class EntryLengthValidator : Behavior<Entry>
    {
        public int MaxLength { get; set; }

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            if (bindable != null)
            {
                bindable.TextChanged += OnEntryTextChanged;
            }

        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            base.OnDetachingFrom(bindable);
            if (bindable != null)
            {
                bindable.TextChanged -= OnEntryTextChanged;
            }
        }

        void OnEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            Entry entry = (Entry)sender;
            // With MaxLength left at its default 0, any non-empty text is cut back one character
            // per event until it is empty, since writing Text raises TextChanged again.
            if (entry.Text != null && entry.Text.Length > MaxLength)
            {
                var text = entry.Text;
                text = text.Remove(text.Length - 1);
                entry.Text = text;
            }

        }
    }
}
