using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using static Android.Graphics.Path;

namespace Brarovo.Solrivik.Droid.Renderers.QuizMatchUpCustomRenderer
{
    /// <summary>
    /// Image view clipped to a rectangle with rounded corners, the radius set by the radius field.
    /// </summary>
    public class RoundRectCornerImageView : ImageView
    {
        private Path path;
        private RectF rect;
        float radius = 8.0f;

        public RoundRectCornerImageView(Context context)
          : base(context)
        {
            Init();
        }

        public RoundRectCornerImageView(Context context, IAttributeSet attrs)
          : base(context, attrs)
        {
            Init();
        }

        public RoundRectCornerImageView(Context context, IAttributeSet attrs, int defStyle)
          : base(context, attrs, defStyle)
        {
            Init();
        }

        private void Init()
        {
            // The path is created once and reused. OnDraw resets it and adds the shape on every
            // draw.
            path = new Path();
        }

        protected override void OnDraw(Canvas canvas)
        {
            // The rectangle is rebuilt on each draw, so it follows the view's current size.
            rect = new RectF(0, 0, this.Width, this.Height);

            // radius is the radius in pixels of the rounded
            // corners of the rectangle shape
            int py = DPtoPixels.ConvertPxToDP(radius);
            path.Reset();
            path.AddRoundRect(rect, radius, py, Direction.Cw);
            // Clipping before base.OnDraw keeps the image inside the rounded shape.
            canvas.ClipPath(path);
            base.OnDraw(canvas);
        }
    }
}
