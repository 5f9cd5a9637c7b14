/*
 * Validates a group of inputs as one required field. The group passes when the attached input or
 * any input in Inputs has a value. The shared result is then pushed to each peer's own behavior of
 * this type, so every linked input shows the same state. Text changes and explicit Validate calls
 * both lead into Validate(string).
 */
using System.Collections.Generic;
using System.Linq;

using Brarovo.Solrivik.Tablon.ContentViews;

using Xamarin.Forms;

namespace Brarovo.Solrivik.Tablon.Behaviors
{
    public class RequiredMultipleValidatorBehavior : RequiredValidatorBehavior
    {
        /// <summary>
        /// Obtiene o establece Input.
        /// </summary>
        /// <value>Input.</value>
        public IList<TBAbstractInput> Inputs { get; set; }

        /// <summary>
        /// Obtiene o establece el tamaño del mensaje de error.
        /// </summary>
        /// <value>tamaño del mensaje de error.</value>
        public int ErrorMessageSize { get; set; }

        /// <summary>
        /// Only EnableValidation is checked here, not Required or visibility; with validation off,
        /// the last IsValid is returned unchanged.
        /// </summary>
        public override bool Validate()
        {
            if (Input.EnableValidation)
            {
                return Validate(Input.GetValue());
            }

            return IsValid;
        }

        protected override bool Validate(string str)
        {
            bool isAnyInputValid;

            isAnyInputValid = base.Validate(str);

            // Once a value passes, the || skips the remaining checks; for example, values "", ""
            // and "x" become true on the third. Each base.Validate call also overwrites IsValid
            // and may set the error message.
            foreach (var input in Inputs) {
                isAnyInputValid = isAnyInputValid || base.Validate(input.GetValue());
            }

            // Only the first matching behavior on each peer is updated, and ValidationChanged then
            // lets that input refresh.
            foreach (var input in Inputs) {
                var mb = input.Behaviors.FirstOrDefault(x => x is RequiredMultipleValidatorBehavior) as RequiredMultipleValidatorBehavior;
                if (mb != null) {
                    mb.IsValid = isAnyInputValid;
                    input.ValidationChanged();
                }
            }

            this.IsValid = isAnyInputValid;

            if (!IsValid)
            {
                Input.ErrorMessage = ErrorMessage;
            }

            return IsValid;

        }

        protected override void HandleTextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = sender as TBAbstractInput;
            if (entry != null && entry.EnableValidation)
            {
                Validate(e.NewTextValue);
                Input.ValidationChanged();
            }
        }
    }
}
