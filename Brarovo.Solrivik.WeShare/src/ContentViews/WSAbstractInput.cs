using System.Linq;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.WeShare.Behaviors;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.ContentViews
{
    /// <summary>
    /// A form field of the WeShare forms: it knows its value, whether it is required and whether
    /// its last validation passed, and shows the error message while it is invalid.
    /// </summary>
    public abstract class WSAbstractInput : ContentView
    {
        public static readonly BindableProperty RequiredProperty = BindableProperty.Create(nameof(Required), typeof(bool), typeof(WSAbstractInput), false, BindingMode.OneWay);

        public bool Required
        {
            get { return (bool)GetValue(RequiredProperty); }
            set { SetValue(RequiredProperty, value); }
        }

        /// <summary>
        /// Starts true so no error shows before the first validation.
        /// </summary>
        public static readonly BindableProperty IsValidProperty = BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(WSAbstractInput), true, BindingMode.OneWay);

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }

        public static readonly BindableProperty ErrorMessageProperty = BindableProperty.Create(nameof(ErrorMessage), typeof(string), typeof(WSAbstractInput), TextResources.generic_validation_error_required, BindingMode.OneWay);

        public string ErrorMessage
        {
            get { return (string)GetValue(ErrorMessageProperty); }
            set { SetValue(ErrorMessageProperty, value); }
        }

        public abstract string GetValue();

        /// <summary>
        /// A required field needs a value; each RequiredMultipleValidatorBehavior attached then
        /// has its say. Every check runs, so the message of the last failing one is shown.
        /// </summary>
        public bool Validate()
        {
            var isValid = true;
            if (Required && string.IsNullOrEmpty(GetValue()))
            {
                ErrorMessage = TextResources.generic_validation_error_required;
                isValid = false;
            }
            foreach (var behavior in Behaviors.OfType<RequiredMultipleValidatorBehavior>().ToList())
            {
                isValid = behavior.Validate() && isValid;
            }
            IsValid = isValid;
            return IsValid;
        }

        /// <summary>
        /// The red message shown under the field while it is invalid.
        /// </summary>
        protected View CreateErrorLabel()
        {
            var errorLabel = new Comun.Controls.WeShareLabel
            {
                FontSize = 12,
                Margin = new Thickness(0, 5, 0, 0),
                BindingContext = this
            };
            errorLabel.SetDynamicResource(Label.TextColorProperty, "ColorRedTablon");
            errorLabel.SetBinding(Label.TextProperty, nameof(ErrorMessage));
            errorLabel.SetBinding(IsVisibleProperty, nameof(IsValid), converter: new Comun.Converter.InverseBooleanConverter());
            return errorLabel;
        }
    }
}
