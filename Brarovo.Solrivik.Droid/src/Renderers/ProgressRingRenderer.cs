/*
 * Draws a ProgressRing on Android as a filled inner circle plus two arcs: a full circle in the
 * base colour and a clockwise sweep from the top in the progress colour, in proportion to
 * Progress. The paints, the ring rectangle and the inner radius are kept in fields and built on
 * the first draw. A width or height change sets isNeedRecalculateDimensions so the next OnDraw
 * recomputes the geometry, while progress, thickness and colour changes only request a redraw. The
 * stroke width is taken from RingThickness only when the ring paint is first built.
 */
using System.ComponentModel;

using Android.Graphics;

using Brarovo.Solrivik.Comun.Controls;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using Math = System.Math;

namespace Brarovo.Solrivik.Droid.Renderers
{
    public class ProgressRingRenderer : ViewRenderer
    {
        private Paint ringPaint;
        private Paint internalPaint;
        private RectF ringDrawArea;
        private float strokeWidth;
        private int internalRadius;
        private bool isNeedRecalculateDimensions;

        public ProgressRingRenderer()
        {
            // Android skips OnDraw for views marked as not drawing, so this flag must be cleared
            // for the ring to appear.
            SetWillNotDraw(false);
        }

        protected override void OnDraw(Canvas canvas)
        {
            var progressRing = (ProgressRing)Element;

            // The order matters: the ring area needs the paint's stroke width, and the inner
            // radius needs the ring area's width.
            InitializePaint(progressRing);
            InitializeInternalPaint();

            CalculateRingDrawArea(canvas);
            CalculateInternalRadius();

            // Cleared only after both geometry steps have used it.
            isNeedRecalculateDimensions = false;

            var ringColor = progressRing.RingBaseColor;
            var progressRingColor = progressRing.RingProgressColor;
            var progress = (float)progressRing.Progress;

            // The inner circle is filled with the ring's base colour and drawn before the arcs.
            DrawInternalCircle(canvas, ringColor);
            DrawProgressRing(canvas, progress, ringColor, progressRingColor);
        }

        private void DrawInternalCircle(Canvas canvas, Xamarin.Forms.Color fillColor)
        {
            internalPaint.Color = fillColor.ToAndroid();
            canvas.DrawCircle(
                canvas.ClipBounds.CenterX(),
                canvas.ClipBounds.CenterY(),
                internalRadius,
                internalPaint);
        }

        private void DrawProgressRing(Canvas canvas, float progress, Xamarin.Forms.Color ringBaseColor, Xamarin.Forms.Color ringProgressColor)
        {
            ringPaint.Color = ringBaseColor.ToAndroid();
            // Android measures arc angles clockwise from the 3 o'clock position, so 270 is the
            // top. The base arc sweeps the full 360 degrees.
            canvas.DrawArc(ringDrawArea, 270, 360, false, ringPaint);

            ringPaint.Color = ringProgressColor.ToAndroid();
            // Progress is expected in the 0 to 1 range. For example, 0.25 sweeps 90 degrees, from
            // the top to the right.
            canvas.DrawArc(ringDrawArea, 270, 360 * progress, false, ringPaint);
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == ProgressBar.ProgressProperty.PropertyName ||
                e.PropertyName == ProgressRing.RingThicknessProperty.PropertyName ||
                e.PropertyName == ProgressRing.RingBaseColorProperty.PropertyName ||
                e.PropertyName == ProgressRing.RingProgressColorProperty.PropertyName)
            {
                Invalidate();
            }
            if (e.PropertyName == VisualElement.WidthProperty.PropertyName ||
                e.PropertyName == VisualElement.HeightProperty.PropertyName)
            {
                // A size change forces the ring area and inner radius to be recomputed on the next
                // draw.
                isNeedRecalculateDimensions = true;
                Invalidate();
            }
        }

        private void CalculateInternalRadius()
        {
            if (internalRadius == 0 || isNeedRecalculateDimensions)
            {
                // The inner circle stops short of the ring. For example, an area 200 wide with
                // stroke 10 gives 100 - 20 = 80.
                internalRadius = (int)(ringDrawArea.Width() / 2 - strokeWidth * 2);
            }
        }

        private void CalculateRingDrawArea(Canvas canvas)
        {
            if (ringDrawArea == null || isNeedRecalculateDimensions)
            {
                // The ring is centred in a square on the shorter side, shrunk by one stroke width
                // so the stroke stays inside. For example, clip 300x200 with stroke 10 gives a
                // size of 190, placed at x 55 and y 5.
                var minSize = Math.Min(canvas.ClipBounds.Width(), canvas.ClipBounds.Height());
                var ringSize = minSize - ringPaint.StrokeWidth;
                var ringPosX = canvas.ClipBounds.CenterX() - ringSize / 2;
                var ringPosY = canvas.ClipBounds.CenterY() - ringSize / 2;

                ringDrawArea = new RectF(ringPosX, ringPosY, ringPosX + ringSize, ringPosY + ringSize);

            }
        }

        private void InitializeInternalPaint()
        {
            if (internalPaint == null)
            {
                internalPaint = new Paint();
                internalPaint.SetStyle(Paint.Style.FillAndStroke);
                internalPaint.Flags = PaintFlags.AntiAlias;
            }
        }

        private void InitializePaint(ProgressRing progressRing)
        {
            if (ringPaint == null)
            {
                var density = Context.Resources.DisplayMetrics.Density;
                // Converts RingThickness to pixels and rounds up. For example, 4 at density 2.625
                // gives 10.5, which becomes 11.
                strokeWidth = (float)Math.Ceiling(progressRing.RingThickness * density);
                ringPaint = new Paint();
                ringPaint.StrokeWidth = strokeWidth;
                ringPaint.SetStyle(Paint.Style.Stroke);
                ringPaint.Flags = PaintFlags.AntiAlias;
            }
        }
    }
}
