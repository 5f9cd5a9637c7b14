using System;

using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Tablon.ContentViews;

using Xamarin.Forms;

namespace Brarovo.Solrivik.Tablon.Behaviors
{
    /// <summary>
    /// On focus the title shrinks to 80% and moves up 10 units; on losing focus it is restored only
    /// if the field is empty.
    /// </summary>
    public class TitleAnimationBehavior : Behavior<TBAbstractInput>
    {
        /// <summary>
        /// El factor de escala con el que se reducirá el título. Por ejemplo con un factor de 
        /// escala de 0.8 el 80% del ancho del título pasará a tener un tamaño del 20%.
        /// </summary>
        private const double SCALE_FACTOR = 0.8;

        /// <summary>
        /// Contendrá el ancho que tiene el título inicialmente con un tamaño normal(sin foco).
        /// </summary>
        private double originalWidth;

        /// <summary>
        /// Propiedad mantendrá la referencia a la vista donde se ha añadido este behavior.
        /// </summary>
        /// <value> Referencia al input que contiene este behavior.</value>
        private TBAbstractInput Input { get; set; }

        /// <summary>
        /// Guarda la referencia al input y se suscribe a sus eventos de foco.
        /// </summary>
        /// <param name="bindable"></param>
        protected override void OnAttachedTo(TBAbstractInput bindable)
        {
            base.OnAttachedTo(bindable);
            Input = bindable;
            if (bindable != null)
            {
                bindable.ViewFocused += HandleFocused;
                bindable.ViewUnFocused += HandleUnFocused;
            }
        }

        protected override void OnDetachingFrom(TBAbstractInput bindable)
        {
            // Calls the base OnAttachedTo, not OnDetachingFrom, before unsubscribing.
            base.OnAttachedTo(bindable);
            Input = bindable;
            if (bindable != null)
            {
                bindable.ViewFocused -= HandleFocused;
                bindable.ViewUnFocused -= HandleUnFocused;
            }
        }

        /// <summary>
        /// Este método se llama cuando ha entrado el foco en la vista
        /// apra reducir su escala al factor indicado.
        /// </summary>
        /// <param name="sender"> Object </param>
        /// <param name="e">Event args </param>
        private void HandleFocused(object sender, EventArgs e)
        {
            // Initialize label original width
            originalWidth = Input.GetTitleView().Width;
            //Cálculo de la escala donde se produce la animación
            var newWidth = originalWidth * SCALE_FACTOR;
            //Documentación sobreescala animación
            Input.GetTitleView().ScaleTo(SCALE_FACTOR, 250);
            // Documentación traslada
            Input.GetTitleView().TranslateTo((newWidth - originalWidth) / 2, -10);
        }

        /// <summary>
        /// Usaremos este método para regresar el título a su escala normal 
        /// cuando se quede sin foco
        /// </summary>
        /// <param name="sender">Elemento que lanza la interacción, es el título</param>
        /// <param name="e">Argumentos adicionales del evento</param>
        private void HandleUnFocused(object sender, EventArgs e)
        {
            // Sólo regresamos la animación a tamaño normal en caso de que no
            // hubiese texto en el campo
            if (sender is TBAbstractInput && string.IsNullOrEmpty(((TBAbstractInput)sender).GetValue()))
            {
                // Any text left in the field keeps the title small.
                Input.GetTitleView().ScaleTo(1, 250);
                // Uses the width saved on focus, so the title returns to its place even if its
                // width changed meanwhile.
                Input.GetTitleView().TranslateTo((originalWidth - Input.GetTitleView().Width) / 2, 0);
            }
        }

        /// <summary>
        /// Starts the title in its shrunk position when the field already holds a value, without
        /// visible animation.
        /// </summary>
        public void InitializeSize()
        {
            if (!string.IsNullOrEmpty(Input.GetValue()))
            {
                // A width of -1 means layout has not run yet; retry once the size is known.
                if (Input.GetTitleView().Width.DoubleEquals(-1d, 0.00001))
                {
                    // The handler is never removed, so every later size change runs this again.
                    Input.GetTitleView().SizeChanged += (sender, e) => InitializeSize();
                    return;
                }

                // Initialize label original width
                originalWidth = Input.GetTitleView().Width;
                //Cálculo de la escala donde se produce la animación      
                var newWidth = originalWidth * SCALE_FACTOR;
                //Documentación sobreescala animación
                Input.GetTitleView().ScaleTo(SCALE_FACTOR, 1);
                //Documentación sobreescala traslación
                Input.GetTitleView().TranslateTo((newWidth - originalWidth) / 2, -10, 0);
            }
        }
    }
}
