/*
 * Declares an editor with a bindable Padding, which defaults to zero thickness and binds two-way,
 * and attaches a padding effect resolved by name.
 */
namespace Brarovo.Solrivik.Comun.Controls
{
    using Xamarin.Forms;

    public class TablonEditor : Xamarin.Forms.Editor
    {
        #region Constantes

        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(TablonEntry), new Thickness(), BindingMode.TwoWay);

        #endregion

        #region Propiedades

        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }

        #endregion

        #region Constructores

        public TablonEditor() : base()
        {
            // Effect.Resolve looks the effect up by its registered name, so padding only changes
            // on platforms that export an effect under that name.
            Effects.Add(Xamarin.Forms.Effect.Resolve("Brarovo.Inet.PaddingEffect"));
        }

        #endregion
    }
}
