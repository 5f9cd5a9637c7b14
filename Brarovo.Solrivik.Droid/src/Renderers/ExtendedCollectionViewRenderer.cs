using Android.Content;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Droid.Extensions;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(ExtendedCollectionView), typeof(Brarovo.Solrivik.Droid.Renderers.ExtendedCollectionViewRenderer))]
namespace Brarovo.Solrivik.Droid.Renderers
{
    /// <summary>
    /// Renderer android para el COllectionView de Xamarin
    /// </summary>
    public class ExtendedCollectionViewRenderer : CollectionViewRenderer
    {
        /// <summary>
        /// Constructor del renderer
        /// </summary>
        /// <param name="context"></param>
        public ExtendedCollectionViewRenderer(Context context): base(context)
        {
        }

        /// <summary>
        /// Evento que captura el cambio de scroll y lo pasa al objeto Xamarin
        /// </summary>
        /// <param name="state"></param>
        public override void OnScrollStateChanged(int state)
        {
            // Only an ExtendedCollectionView is notified; the Android integer scroll state is
            // converted to the Xamarin value first.
            if (Element is ExtendedCollectionView extendedCollectionView)
            {
                extendedCollectionView.OnScrollStateChangedFromRenderer(state.ToXamarinScrollState());
            }

            // The element is notified before the base handler runs.
            base.OnScrollStateChanged(state);
        }
    }
}
