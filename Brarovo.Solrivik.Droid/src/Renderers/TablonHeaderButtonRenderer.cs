/*
 * Registers TablonHeaderButton with a ButtonRenderer subclass whose OnDraw and OnElementChanged
 * overrides only call their base versions, so the control renders and updates exactly as the
 * standard Xamarin.Forms Android button does, with no extra drawing or setup.
 */
using Android.Content;
using Android.Graphics;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Extensions;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Button = Xamarin.Forms.Button;

[assembly: ExportRenderer(typeof(TablonHeaderButton), typeof(TablonHeaderButtonRenderer))]
namespace Brarovo.Solrivik.Droid.Renderers
{
    public class TablonHeaderButtonRenderer : ButtonRenderer
    {
        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);
        }
    }
}
