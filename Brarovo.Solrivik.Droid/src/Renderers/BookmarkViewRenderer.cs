/*
 * Draws a bookmark ribbon for a BookmarkView: a shape filling the view whose right edge has a
 * V-shaped notch, filled with FillColor and outlined with StrokeColor. Changes to those colors or
 * to visibility invalidate the view, and OnDraw lazily creates two reusable paints before tracing
 * the shape.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms.Platform.Android;
using Rect = Xamarin.Forms.Rectangle;

namespace Brarovo.Solrivik.Droid.Renderers
{
    /// <summary>
    /// Renderer para el bookMark
    /// </summary>
    public class BookmarkViewRenderer : ViewRenderer<BookmarkView, View>
    {
        private Paint fillPaint;
        private Paint strokePaint;

        public BookmarkViewRenderer(Context context) : base(context)
        {
            // A view group skips OnDraw by default; clearing this flag is what makes OnDraw run at
            // all.
            SetWillNotDraw(false);
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // "Renderer" is raised when a renderer is attached, so the shape is also drawn the
            // first time.
            if (e != null && (e.PropertyName == "Renderer" ||
                              e.PropertyName == BookmarkView.FillColorProperty.PropertyName ||
                              e.PropertyName == BookmarkView.StrokeColorProperty.PropertyName ||
                              e.PropertyName == Xamarin.Forms.VisualElement.IsVisibleProperty.PropertyName))
            {
                Invalidate();
            }
        }

        protected override void OnDraw(Canvas canvas)
        {
            if (Element == null)
            {
                return;
            }

            // The paints are built once and only recolored on later draws.
            InitializeInternalPaint();
            DrawBookmark(canvas, Element.FillColor.ToAndroid(), Element.StrokeColor.ToAndroid());
        }

        void DrawBookmark(Canvas canvas, Android.Graphics.Color fillColor, Android.Graphics.Color strokeColor)
        {
            fillPaint.Color = fillColor;
            strokePaint.Color = strokeColor;

            var path = new Path();
            path.SetFillType(Android.Graphics.Path.FillType.EvenOdd);
            // Tracing starts at the origin. The path is never closed, so the fill closes it
            // implicitly, but the stroke pass draws no left edge.
            path.LineTo(0, 0);
            path.LineTo((int)canvas.ClipBounds.Width(), 0);
            // The notch tip sits half the height in from the right edge, halfway down. For
            // example, with a 100 by 40 clip the points are (100,0), (80,20) and (100,40).
            path.LineTo(canvas.ClipBounds.Width() - canvas.ClipBounds.Height() / 2f, canvas.ClipBounds.Height() / 2f);
            path.LineTo((int)canvas.ClipBounds.Width(), (int)canvas.ClipBounds.Height());
            path.LineTo(0, (int)canvas.ClipBounds.Height());
            canvas.DrawPath(path, fillPaint);
            canvas.DrawPath(path, strokePaint);
        }

        void InitializeInternalPaint()
        {
            if (fillPaint == null)
            {
                fillPaint = new Paint();
                fillPaint.SetStyle(Paint.Style.Fill);
                fillPaint.Flags = PaintFlags.AntiAlias;
            }
            if (strokePaint == null)
            {
                strokePaint = new Paint();
                strokePaint.SetStyle(Paint.Style.Stroke);
                strokePaint.Flags = PaintFlags.AntiAlias;
            }
        }
    }
}
