/*
 * Base for validators attached to a TBAbstractInput. It keeps the attached input and a validity
 * flag that subclasses set from their own checks through the abstract Validate().
 */
using Brarovo.Solrivik.Tablon.ContentViews;

using Xamarin.Forms;

namespace Brarovo.Solrivik.Tablon.Behaviors
{
    public abstract class ValidatorBehavior : Behavior<TBAbstractInput>
    {
        protected TBAbstractInput Input;
        /// <summary>
        /// Starts true, so an input reads as valid before its first check.
        /// </summary>
        private bool _isValid = true;

        protected override void OnAttachedTo(TBAbstractInput bindable)
        {
            base.OnAttachedTo(bindable);
            Input = bindable;
        }

        protected override void OnDetachingFrom(TBAbstractInput bindable)
        {
            base.OnDetachingFrom(bindable);
            Input = bindable;
        }

        public bool IsValid
        {
            get { return _isValid; }
            set { _isValid = value; }
        }

        public abstract bool Validate();
    }
}
