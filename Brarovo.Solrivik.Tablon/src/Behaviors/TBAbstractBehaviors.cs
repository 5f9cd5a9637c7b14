/*
 * Xamarin.Forms behaviors that react to focus and text events on the input content views. One
 * behavior sets the input's border color from application resources. One rolls back currency text
 * that does not match a number pattern. Four validators recompute IsValid, write the input's
 * ErrorMessage when a check fails, and then call ValidationChanged on the input. Each behavior
 * adds its handlers in OnAttachedTo and removes the same handlers in OnDetachingFrom.
 * BorderColorBehavior reads EnableValidation and IsValid from the input on its own events, so the
 * error color follows whatever the input reports at that moment.
 */
using System;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Tablon.Behaviors
{
    /// <summary>
    /// Keeps an input's border color in step with its focus state and validity; Editing is the only
    /// input state it writes.
    /// </summary>
    public class BorderColorBehavior : Behavior<ContentViews.TBAbstractInput>
    {
        protected override void OnAttachedTo(ContentViews.TBAbstractInput bindable)
        {
            if (bindable != null)
            {
                bindable.ViewFocused += HandleFocused;
                bindable.ViewUnFocused += HandleUnFocused;
                bindable.TextChanged += HandleTextChanged;
            }
        }

        protected override void OnDetachingFrom(ContentViews.TBAbstractInput bindable)
        {
            if (bindable != null)
            {
                bindable.ViewFocused -= HandleFocused;
                bindable.ViewUnFocused -= HandleUnFocused;
                bindable.TextChanged -= HandleTextChanged;
            }
        }

        private void HandleFocused(object sender, EventArgs e)
        {
            ContentViews.TBAbstractInput input = sender as ContentViews.TBAbstractInput;
            if (input != null)
            {
                // Editing has to be set before SetBorderColor, because that method picks the focus
                // or normal color from this flag.
                input.Editing = true;
                SetBorderColor(input);
            }
        }

        private void HandleUnFocused(object sender, EventArgs e)
        {
            ContentViews.TBAbstractInput input = sender as ContentViews.TBAbstractInput;
            if (input != null)
            {
                input.Editing = false;
                SetBorderColor(input);
            }
        }

        private void HandleTextChanged(object sender, TextChangedEventArgs e)
        {
            ContentViews.TBAbstractInput input = sender as ContentViews.TBAbstractInput;
            if (input != null)
            {
                SetBorderColor(input);
            }
        }

        /// <summary>
        /// Picks the focus or normal resource color from Editing, then replaces it with the error
        /// color when validation is on and the input is invalid. An invalid input therefore shows
        /// the error color even while focused.
        /// </summary>
        public void SetBorderColor(ContentViews.TBAbstractInput input)
        {
            if (input != null)
            {
                if (input.Editing)
                {
                    input.GetBorder().BorderColor = ((Color)Application.Current.Resources["ColorBordeControlesTablonPublicarFocus"]);
                }
                else
                {
                    input.GetBorder().BorderColor = ((Color)Application.Current.Resources["ColorBordeControlesTablonPublicar"]);
                }

                // This runs last so that the error color wins over either focus color.
                if (input.EnableValidation && !input.IsValid)
                {
                    input.GetBorder().BorderColor = ((Color)Application.Current.Resources["ColorRedTablon"]);
                }
            }
        }
    }

    /// <summary>
    /// Rejects edits to the inner Entry that do not form a plain unsigned decimal number by putting
    /// the previous text back.
    /// </summary>
    public class CurrencyEntryBehavior : Behavior<ContentViews.TBEntry>
    {
        /// <summary>
        /// Kept so the handler can write the rolled-back text to the same view's Entry.
        /// </summary>
        private ContentViews.TBEntry Input { get; set; }

        protected override void OnAttachedTo(ContentViews.TBEntry bindable)
        {
            base.OnAttachedTo(bindable);

            if (bindable != null)
            {
                // Subscribes to the inner Entry's TextChanged, not the wrapper's, so the rollback
                // works on the Entry's own Text.
                bindable.Entry.TextChanged += HandleTextChanged;
            }

            this.Input = bindable;
        }
        protected override void OnDetachingFrom(ContentViews.TBEntry bindable)
        {
            base.OnAttachedTo(bindable);

            if (bindable != null)
            {
                bindable.Entry.TextChanged -= HandleTextChanged;
            }

            this.Input = bindable;
        }

        protected virtual void HandleTextChanged(object sender, TextChangedEventArgs e)
        {
            // Null or empty text is skipped, so the field can always be cleared.
            if (e != null && !string.IsNullOrEmpty(e.NewTextValue))
            {
                // Digits with an optional dot, or a dot followed by digits: "12", "12." and
                // "12.50" pass; ".5", "1,5" and "-3" fail. The 250 ms timeout makes the match
                // throw RegexMatchTimeoutException rather than run on.
                bool isValid = Regex.IsMatch(e.NewTextValue, "^([0-9]+)((\\.)|(\\.[0-9]+))?$", RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
                if (!isValid)
                {
                    // Setting Text raises TextChanged again with the old value as the new text; an
                    // empty old value is skipped by the check above.
                    Input.Entry.Text = e.OldTextValue;
                }
            }
        }

        public bool IsValid { get; set; } = true;
    }

    /// <summary>
    /// Clase para validar correo electronico
    /// </summary>
    public class EmailValidatorBehavior : ValidatorBehavior
    {
        /// <summary>
        /// Matched case-insensitively; the domain part may be a bracketed dotted IPv4 literal or a
        /// series of dotted labels.
        /// </summary>
        private const string emailRegex = @"^(?(\"")(\"".+?(?<!\\)\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$";

        protected override void OnAttachedTo(ContentViews.TBAbstractInput bindable)
        {
            base.OnAttachedTo(bindable);

            if (bindable != null)
            {
                bindable.TextChanged += HandleTextChanged;
            }
        }
        protected override void OnDetachingFrom(ContentViews.TBAbstractInput bindable)
        {
            base.OnDetachingFrom(bindable);

            if (bindable != null)
            {
                bindable.TextChanged -= HandleTextChanged;
            }
        }

        /// <summary>
        /// When validation is off, this returns the stored IsValid without checking the text again.
        /// </summary>
        public override bool Validate()
        {
            return Input.EnableValidation ? Validate(this.Input.GetValue()) : IsValid;
        }
        /// <summary>
        /// Valida si el valor introducido es válido
        /// </summary>
        protected virtual bool Validate(string str)
        {
            // Empty text counts as valid, so an optional field passes. Only a failed match writes
            // ErrorMessage; a pass leaves the previous message in place.
            IsValid = string.IsNullOrEmpty(str) || Regex.IsMatch(str, emailRegex, RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
            if (!IsValid)
            {
                this.Input.ErrorMessage = Comun.Localization.TextResources.generic_validation_error_email;
            }

            return IsValid;
        }


        /// <summary>
        /// Valida la propiedad Text de la vista
        /// </summary>
        protected virtual void HandleTextChanged(object sender, TextChangedEventArgs e)
        {
            var view = sender as ContentViews.TBAbstractInput;

            // Validates e.NewTextValue instead of reading the input's value, then calls
            // ValidationChanged so the input is told about the result.
            if (view != null && view.EnableValidation)
            {
                Validate(e.NewTextValue);
                this.Input.ValidationChanged();
            }
        }
    }
    /// <summary>
    /// Clase para validar que la fecha no supere un número máximo de meses
    /// </summary>
    public class FutureDateMaxMonthsValidatorBehavior : ValidatorBehavior
    {
        /// <summary>
        /// Number of months past today that the picked date may reach. With the default 0, any date
        /// after today fails.
        /// </summary>
        public int MaxMonths { get; set; }
        /// <summary>
        /// Formatted on every read, so it always shows the current MaxMonths; for example,
        /// MaxMonths 3 puts 3 into the placeholder.
        /// </summary>
        public string ErrorMessage { get { return string.Format(Comun.Localization.TextResources.tda_validation_error_tablonFutureDateMaxMonths, MaxMonths); } }

        protected override void OnAttachedTo(ContentViews.TBAbstractInput bindable)
        {
            base.OnAttachedTo(bindable);

            if (bindable != null)
            {
                bindable.TextChanged += HandleTextChanged;
            }
        }

        protected override void OnDetachingFrom(ContentViews.TBAbstractInput bindable)
        {
            base.OnDetachingFrom(bindable);

            if (bindable != null)
            {
                bindable.TextChanged -= HandleTextChanged;
            }
        }

        public override bool Validate()
        {
            // Starts as valid, so inputs that are not date pickers, and pickers with no date,
            // always pass. Unlike the email and length validators, this check does not look at
            // EnableValidation.
            IsValid = true;
            if (this.Input is ContentViews.TBDatePicker tBDatePicker)
            {
                var date = tBDatePicker.Date;
                if (date.HasValue)
                {
                    // The bound is inclusive: a date exactly MaxMonths months ahead passes and the
                    // next day fails. AddMonths clamps to the end of the month, so from the 31st
                    // into a 30-day month the limit becomes the 30th.
                    if (date.Value > DateTime.Today.AddMonths(this.MaxMonths))
                    {
                        IsValid = false;
                        this.Input.ErrorMessage = this.ErrorMessage;
                    }
                }
            }

            return IsValid;
        }

        /// <summary>
        /// Valida la propiedad Text de la vista
        /// </summary>
        protected virtual void HandleTextChanged(object sender, TextChangedEventArgs e)
        {
            var view = sender as ContentViews.TBAbstractInput;

            if (view != null && view.EnableValidation)
            {
                // Ignores the event's text and reads the picker's Date instead.
                Validate();
                this.Input.ValidationChanged();
            }
        }
    }
    /// <summary>
    /// Clase para validar que la fecha sea futura
    /// </summary>
    public class FutureDateValidatorBehavior : ValidatorBehavior
    {
        /// <summary>
        /// Settable, so the default localized text can be replaced per instance.
        /// </summary>
        public string ErrorMessage { get; set; } = Comun.Localization.TextResources.tda_validation_error_tablonFutureDate;

        protected override void OnAttachedTo(ContentViews.TBAbstractInput bindable)
        {
            base.OnAttachedTo(bindable);

            if (bindable != null)
            {
                bindable.TextChanged += HandleTextChanged;
            }
        }

        protected override void OnDetachingFrom(ContentViews.TBAbstractInput bindable)
        {
            base.OnDetachingFrom(bindable);

            if (bindable != null)
            {
                bindable.TextChanged -= HandleTextChanged;
            }
        }

        public override bool Validate()
        {
            IsValid = true;
            if (this.Input is ContentViews.TBDatePicker tBDatePicker)
            {
                var date = tBDatePicker.Date;
                if (date.HasValue)
                {
                    // Today.AddDays(1) is midnight tomorrow, so today and earlier fail and any
                    // moment from tomorrow on passes.
                    if (date.Value < DateTime.Today.AddDays(1))
                    {
                        IsValid = false;
                        this.Input.ErrorMessage = this.ErrorMessage;
                    }
                }
            }

            return IsValid;
        }

        /// <summary>
        /// Valida la propiedad Text de la vista
        /// </summary>
        protected virtual void HandleTextChanged(object sender, TextChangedEventArgs e)
        {
            var view = sender as ContentViews.TBAbstractInput;

            if (view != null && view.EnableValidation)
            {
                Validate();
                this.Input.ValidationChanged();
            }
        }
    }
    /// <summary>
    /// Clase para validar maximo de caracteres
    /// </summary>
    public class MaxLengthValidatorBehavior : ValidatorBehavior
    {
        public MaxLengthValidatorBehavior()
        {
            // Makes the behavior its own binding context, so bindings set on it resolve against
            // its own properties.
            this.BindingContext = this;
        }

        /// <summary>
        /// Se une a la vista especifica
        /// </summary>
        protected override void OnAttachedTo(ContentViews.TBAbstractInput bindable)
        {
            base.OnAttachedTo(bindable);

            if (bindable != null)
            {
                bindable.TextChanged += HandleTextChanged;
            }
        }
        protected override void OnDetachingFrom(ContentViews.TBAbstractInput bindable)
        {
            base.OnDetachingFrom(bindable);

            if (bindable != null)
            {
                bindable.TextChanged -= HandleTextChanged;
            }
        }

        public override bool Validate()
        {
            // Skips the check when validation is off or the view has no limit, and returns the
            // stored IsValid.
            return Input.EnableValidation && this.GetMaxLength(Input) != 0 ? Validate(this.Input.GetValue()) : IsValid;
        }
        /// <summary>
        /// Valida si el valor introducido es válido
        /// </summary>
        protected virtual bool Validate(string str)
        {
            // A limit of 0 means there is no limit. For example, with MaxLength 10, 10 characters
            // pass and 11 fail; empty text always passes.
            IsValid = GetMaxLength(Input) == 0 || string.IsNullOrEmpty(str) || str.Length <= GetMaxLength(Input);

            if (!IsValid)
            {
                // The limit is inserted by replacing the {{max}} placeholder, not through
                // string.Format.
                this.Input.ErrorMessage = Comun.Localization.TextResources.generic_validation_error_maxlength.Replace("{{max}}", GetMaxLength(Input).ToString());
            }

            return IsValid;
        }

        /// <summary>
        /// Valida la propiedad Text de la vista
        /// </summary>
        protected virtual void HandleTextChanged(object sender, TextChangedEventArgs e)
        {
            var view = sender as ContentViews.TBAbstractInput;

            // The limit is read from this.Input, not from the sender.
            if (view != null && view.EnableValidation && this.GetMaxLength(Input) != 0)
            {
                Validate(e.NewTextValue);
                this.Input.ValidationChanged();
            }
        }

        /// <summary>
        /// Only editors and entries carry a limit. Any other input gets 0, which turns this
        /// validator off.
        /// </summary>
        private int GetMaxLength(ContentViews.TBAbstractInput input)
        {
            if (input is ContentViews.TBEditor editor)
            {
                return editor.MaxLength;
            }
            else if (input is ContentViews.TBEntry entry)
            {
                return entry.MaxLength;
            }

            return 0;
        }
    }
}
