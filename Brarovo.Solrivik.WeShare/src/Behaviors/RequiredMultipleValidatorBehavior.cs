using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.WeShare.ContentViews;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.Behaviors
{
    /// <summary>
    /// One of a group of fields is required: the field it is attached to passes when it or any of
    /// the Inputs has a value (e.g. the contact e-mail or the telephone).
    /// </summary>
    public class RequiredMultipleValidatorBehavior : Behavior<WSAbstractInput>
    {
        private WSAbstractInput input;

        public List<WSAbstractInput> Inputs { get; set; } = new List<WSAbstractInput>();

        public string ErrorMessage { get; set; }

        protected override void OnAttachedTo(WSAbstractInput bindable)
        {
            base.OnAttachedTo(bindable);
            input = bindable;
        }

        protected override void OnDetachingFrom(WSAbstractInput bindable)
        {
            base.OnDetachingFrom(bindable);
            input = null;
        }

        public bool Validate()
        {
            var isValid = !string.IsNullOrEmpty(input.GetValue()) || Inputs.Any(x => !string.IsNullOrEmpty(x.GetValue()));
            if (!isValid)
            {
                input.ErrorMessage = ErrorMessage;
            }
            return isValid;
        }
    }
}
