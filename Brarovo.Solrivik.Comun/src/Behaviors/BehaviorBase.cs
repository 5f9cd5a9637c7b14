/*
 * Base behavior that records the control it is attached to and keeps its own BindingContext equal
 * to that control's. It copies the context on attach and again on each BindingContextChanged from
 * the control, and on detach it removes the handler and clears the reference.
 */
using System;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Behaviors
{
    public class BehaviorBase<T> :
        Behavior<T> where T :
        BindableObject
    {
        public T AssociatedObject { get; private set; }

        protected override void OnAttachedTo(T bindable)
        {
            base.OnAttachedTo(bindable);
            // This is set before the null check, so a null host leaves AssociatedObject null and
            // subscribes nothing.
            AssociatedObject = bindable;

            if (bindable is null)
            {
                return;
            }

            if (bindable.BindingContext != null)
            {
                BindingContext = bindable.BindingContext;
            }

            bindable.BindingContextChanged += OnBindingContextChanged;
        }

        protected override void OnDetachingFrom(T bindable)
        {
            base.OnDetachingFrom(bindable);

            if (bindable != null)
            {
                bindable.BindingContextChanged -= OnBindingContextChanged;
            }

            AssociatedObject = null;
        }

        void OnBindingContextChanged(object sender, EventArgs e)
        {
            OnBindingContextChanged();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            BindingContext = AssociatedObject.BindingContext;
        }
    }
}
