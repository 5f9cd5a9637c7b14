/*
 * Paints a top-to-bottom gradient between the StartColour and EndColour of a GradientBoxView over
 * the normal BoxView drawing, reading both colours again on every draw.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms.Platform.Android;

namespace Brarovo.Solrivik.Droid.Renderers
{
    public class GradientBoxViewRenderer : VisualElementRenderer<Xamarin.Forms.BoxView>
    {
        #region OverWritten

        /// <summary>
        ///   This is done instead of the mulitple renderers for droid and wp
        /// </summary>
        /// <param name = "canvas"></param>
        public override void Draw(Canvas canvas)
        {
            if (canvas != null)
            {
                // The base drawing runs first so the gradient is painted on top of it.
                base.Draw(canvas);

                // The gradient covers the current clip bounds of the canvas.
                var gradient = new GradientDrawable
                {
                    Bounds = canvas.ClipBounds,
                };

                // Element must be a GradientBoxView, or these casts throw InvalidCastException.
                gradient.SetColors(new int[]
                {
                    ((GradientBoxView)Element).StartColour.ToAndroid(),
                    ((GradientBoxView)Element).EndColour.ToAndroid(),
                });

                gradient.SetOrientation(GradientDrawable.Orientation.TopBottom);

                gradient.Draw(canvas);
            }
        }
        #endregion
    }
}
