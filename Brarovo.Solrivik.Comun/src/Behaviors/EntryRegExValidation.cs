/*
 * Xamarin.Forms behavior that keeps a read-only IsValid flag in step with whether the attached
 * Entry's text passes the Validate extension against the RegEx pattern. Validation reruns on
 * attach, on every text change and whenever RegEx changes, so bindings always see the current
 * result.
 */
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Behaviors
{
    public class EntryRegExValidation : Behavior<Entry>
    {
        /// <summary>
        /// Created read-only, so only this class can set IsValid through the key; bindings can read
        /// it, and it starts as false.
        /// </summary>
        private static readonly BindablePropertyKey IsValidPropertyKey = BindableProperty.CreateReadOnly(
            nameof(Behaviors.EntryRegExValidation.IsValid),
            typeof(bool),
            typeof(EntryRegExValidation),
            false);

        public static readonly BindableProperty IsValidProperty = IsValidPropertyKey.BindableProperty;

        /// <summary>
        /// Changing the pattern calls RegExChangedHandler, which revalidates the current text at
        /// once.
        /// </summary>
        public static readonly BindableProperty RegExProperty = BindableProperty.Create(
            nameof(Behaviors.EntryRegExValidation.RegEx),
            typeof(string),
            typeof(EntryRegExValidation),
            defaultValue: "/.*/",
            propertyChanged: RegExChangedHandler);

        private Entry mAttachedEntry;

        public bool IsValid
        {
            get => (bool) GetValue(IsValidProperty);
            private set => SetValue(IsValidPropertyKey, value);
        }

        public string RegEx
        {
            get => (string) GetValue(RegExProperty);
            private set => SetValue(RegExProperty, value);
        }


        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);

            mAttachedEntry = bindable;
            mAttachedEntry.TextChanged += TextChangedHandler;
            UpdateValidation();
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            // The entry is unhooked and cleared before revalidating, so a detached behavior always
            // reports false.
            mAttachedEntry.TextChanged -= TextChangedHandler;
            mAttachedEntry = null;

            UpdateValidation();
            base.OnDetachingFrom(bindable);
        }

        private void TextChangedHandler(object sender, TextChangedEventArgs e)
        {
            UpdateValidation();
        }

        private static void RegExChangedHandler(BindableObject sender, object oldValue, object newValue)
        {
            ((EntryRegExValidation) sender).UpdateValidation();
        }

        private void UpdateValidation()
        {
            if (mAttachedEntry != null)
            {
                // Null text counts as invalid and is never passed to Validate.
                if (mAttachedEntry.Text != null)
                    IsValid = mAttachedEntry.Text.Validate(RegEx);
                else
                    IsValid = false;
            }
            else
                IsValid = false;
        }
    }
}
