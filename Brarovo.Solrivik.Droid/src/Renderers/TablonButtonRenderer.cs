/*
 * Registers TablonButton with a ButtonRenderer subclass whose OnDraw only calls the base version,
 * so these buttons draw exactly like the standard Android button renderer.
 */
using Android.Graphics;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Button = Xamarin.Forms.Button;

[assembly: ExportRenderer(typeof(TablonButton), typeof(TablonButtonRenderer))]
namespace Brarovo.Solrivik.Droid.Renderers
{
    public class TablonButtonRenderer : ButtonRenderer
    {
        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
        }
    }
}
