/*
 * Abstract base for input views whose subclasses supply the text value and border, and raise
 * change and focus events through the protected helpers. Validate switches on EnableValidation,
 * runs every attached ValidatorBehavior, then calls ValidationChanged, which sets IsValid from all
 * validators and lets a BorderColorBehavior recolor the border.
 */
using System;
using System.Linq;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Tablon.Behaviors;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Tablon.ContentViews
{
    public abstract class TBAbstractInput : ContentView
    {
        #region Propiedades
        protected Comun.Logger Log = Comun.LoggerFactory.GetLogger(typeof(TBAbstractInput));


       public abstract string GetValue();

        public abstract Border GetBorder();

        public virtual Boolean EnableValidation { get; set; }

        public virtual Boolean IsValid { get; set; }

        public virtual Boolean Required { get; set; }

        public virtual String ErrorMessage { get; set; }

        public Boolean Editing { get; set; }

        public String Key { get; set; }

        public virtual View GetTitleView() => this;

        #endregion

        #region Eventos
        public event EventHandler<TextChangedEventArgs> TextChanged;

        protected void OnValueChanged(string oldValue, string newValue) => TextChanged?.Invoke(this, new TextChangedEventArgs(oldValue, newValue));

        public event EventHandler<EventArgs> ViewFocused;
        public event EventHandler<EventArgs> ViewUnFocused;

        protected void OnViewFocused(EventArgs e) => ViewFocused?.Invoke(this, e);
        protected void OnViewUnFocused(EventArgs e) => ViewUnFocused?.Invoke(this, e);
        #endregion


        #region Metodos
        public Boolean Validate()
        {
            EnableValidation = true;
            // Loops over a copy of Behaviors, so changes to the collection during validation do
            // not disturb this loop.
            foreach (Behavior b in Behaviors.ToList())
                if (b is ValidatorBehavior behavior)
                {
                    behavior.Validate();
                }
            ValidationChanged();

            // A hidden input always passes; for example, IsValid false with IsVisible false
            // returns true.
            return IsValid || !IsVisible;
        }

        public virtual void ValidationChanged()
        {
            // With no ValidatorBehavior attached, Any is false, so IsValid becomes true.
            IsValid = !Behaviors.Any(x => x is ValidatorBehavior behavior && !behavior.IsValid);

            // Only the first BorderColorBehavior found is applied.
            if (Behaviors.FirstOrDefault(x => x is BorderColorBehavior) is BorderColorBehavior borderBehavior)
                borderBehavior.SetBorderColor(this);
        }
        #endregion
    }
}
