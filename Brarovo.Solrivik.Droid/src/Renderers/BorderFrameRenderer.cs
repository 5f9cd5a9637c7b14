/*
 * Draws an outline over an Android frame. The stock frame drawing runs first. Then, unless the
 * element's outline color is left at its default, a stroked rounded rectangle the size of the
 * canvas is painted on top, using the element's color, width and corner radius.
 */
namespace Brarovo.Solrivik.Droid.Renderers
{
    using Android.Content;
    using Android.Graphics;
    using Brarovo.Solrivik.Comun.Controls;
    using Xamarin.Forms.Platform.Android;

    /// <summary>
    /// Renders borders for Frame after the background is drawn.
    /// </summary>
    public class BorderFrameRenderer : FrameRenderer
    {
        public override void Draw(Canvas canvas)
        {
            if (canvas != null)
            {
                // Base drawing comes first so the stroke is painted above the background; a null
                // canvas skips both.
                base.Draw(canvas);
                BorderFrame borderFrame = (BorderFrame)this.Element;
                if (borderFrame.OutlineColor.IsDefault)
                {
                    return;
                }

                using (var paint = new Paint())
                using (var rect = new RectF(0, 0, canvas.Width, canvas.Height))
                {
                    // Builds an #AARRGGBB string for ParseColor by scaling each 0–1 component to
                    // 0–255, alpha first; for example R=1, G=0, B=0, A=0.5 gives 255, 0, 0, 127
                    // and so #7FFF0000.
                    string transparent = string.Format(
                        "#{3:X2}{0:X2}{1:X2}{2:X2}",
                        (int)(borderFrame.OutlineColor.R * 255),
                        (int)(borderFrame.OutlineColor.G * 255),
                        (int)(borderFrame.OutlineColor.B * 255),
                        (int)(borderFrame.OutlineColor.A * 255));
                    paint.SetStyle(Paint.Style.Stroke);
                    paint.Color = Color.ParseColor(transparent);
                    paint.StrokeWidth = borderFrame.OutlineWidth;
                    float hRadius = borderFrame.CornerRadius;
                    float vRadius = borderFrame.CornerRadius;
                    canvas.DrawRoundRect(rect, hRadius, vRadius, paint);
                }
            }
        }

        public BorderFrameRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.Frame> e)
        {
            base.OnElementChanged(e);
        }
    }
}
