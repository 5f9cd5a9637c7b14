/*
 * Marks an input invalid when it has no value. Pickers need a selected item whose Id is not null,
 * and other inputs need a non-empty string. Once attached, it validates on each text change, and
 * it also validates on demand through Validate(). When the check fails, it writes ErrorMessage
 * onto the input.
 */
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Tablon.ContentViews;

using Xamarin.Forms;

namespace Brarovo.Solrivik.Tablon.Behaviors
{
    /// <summary>
    /// A component for validate input text is not empty.
    /// </summary>
    public class RequiredValidatorBehavior : ValidatorBehavior
    {
        /// <summary>
        /// Obtiene o establece el mensaje mostrado cuando el texto es vacío.
        /// </summary>
        /// <value>The error message.</value>
        public string ErrorMessage { get; set; } = TextResources.generic_validation_error_required;

        protected override void OnAttachedTo(TBAbstractInput bindable)
        {
            base.OnAttachedTo(bindable);
            if (bindable != null)
            {
                // This subscription is removed in OnDetachingFrom, so a detached behavior stops
                // reacting to text.
                bindable.TextChanged += HandleTextChanged;
            }
        }

        protected override void OnDetachingFrom(TBAbstractInput bindable)
        {
            base.OnDetachingFrom(bindable);
            if (bindable != null)
            {
                bindable.TextChanged -= HandleTextChanged;
            }
        }

        public override bool Validate()
        {
            // Hidden inputs count as valid regardless of their content.
            if (!Input.IsVisible)
            {
                this.IsValid = true;
                return IsValid;
            }
            // With validation disabled or the field not required, the previous IsValid is returned
            // unchanged.
            if (Input.EnableValidation && Input.Required)
            {
                return Validate(Input.GetValue());
            }

            return IsValid;
        }

        protected virtual bool Validate(string str)
        {
            if (Input is TBPicker pickerInput)
            {
                // The str argument is ignored for pickers, and a selected TBPickerItem whose Id is
                // null still fails.
                IsValid = pickerInput.SelectedItem != null;
                if (pickerInput.SelectedItem is TBPickerItem selectedItem && selectedItem.Id == null)
                    IsValid = false;
            }
            else if (Input is TBDatePicker)
            {
                IsValid = !string.IsNullOrEmpty(str);
            }
            else
            {
                IsValid = !string.IsNullOrEmpty(str);
            }

            // The error message is set only on failure; a passing check does not clear it here.
            if (!IsValid)
            {
                Input.ErrorMessage = ErrorMessage;
            }

            return IsValid;
        }

        protected virtual void HandleTextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = sender as TBAbstractInput;
            if (entry != null && entry.EnableValidation && entry.Required)
            {
                // Validates the event's new text instead of re-reading the input, then notifies
                // the input so it can update.
                Validate(e.NewTextValue);
                Input.ValidationChanged();
            }
        }
    }
}
