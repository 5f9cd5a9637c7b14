/*
 * Draws a RoundedCornerView's children inside a rounded or circular shape with a fill, an optional
 * border and a centred text. For each child, DrawChild builds a rounded-rectangle path over the
 * whole view and fills it. It then draws the child clipped to that path, strokes the path when
 * BorderWidth is positive and finally draws Text in the middle.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Path = Android.Graphics.Path;

[assembly: ExportRenderer(typeof(RoundedCornerView), typeof(RoundedCornerViewRenderer))]
namespace Brarovo.Solrivik.Droid.Renderers
{
    public class RoundedCornerViewRenderer : ViewRenderer
    {
        protected override bool DrawChild(Canvas canvas, global::Android.Views.View child, long drawingTime)
        {
            if (this.Element == null)
            {
                return false;
            }
            
            var view = (RoundedCornerView)Element;
            SetClipChildren(true);
            var radius = view.RoundedCornerRadius;

            if (view.MakeCircle)
            {
                radius = Math.Min(Width, Height) / 2;
            }

            DisplayMetrics metrics = Resources.DisplayMetrics;
            // In both cases the radius is multiplied by the screen density, e.g. 8 at density 3
            // gives 24 pixels.
            radius = (int)(radius * metrics.Density);
            int saveCount = canvas.SaveCount;
            bool? drawnResult = null;
            try
            {
                Path path = new Path();
                path.AddRoundRect(new RectF(0, 0, this.Width, this.Height),
                        new[] { (float)radius, (float)radius, (float)radius, (float)radius, (float)radius, (float)radius, (float)radius, (float)radius},
                        Path.Direction.Ccw);
            
                var fillColor = new Paint();
                fillColor.AntiAlias = true;
                fillColor.SetStyle(global::Android.Graphics.Paint.Style.Fill);
                fillColor.Color = view.FillColor.ToAndroid();
                canvas.DrawPath(path, fillColor);
                fillColor.Dispose();

                // Save and Restore bracket the clip so the border and text drawn afterwards are
                // not clipped to the path.
                canvas.Save();
                canvas.ClipPath(path);
                var result = base.DrawChild(canvas, child, drawingTime);
                drawnResult = result;
                canvas.Restore();

                if (view.BorderWidth > 0)
                {
                    var strokeColor = new Paint();
                    strokeColor.AntiAlias = true;
                    strokeColor.StrokeWidth = view.BorderWidth;
                    strokeColor.SetStyle(global::Android.Graphics.Paint.Style.Stroke);
                    strokeColor.Color = view.BorderColor.ToAndroid();
                    canvas.DrawPath(path, strokeColor);
                    strokeColor.Dispose();
                }


                // Text rendering on Android 
                var textPaint = new Paint();
                    // The text uses BorderColor; its baseline sits half of ascent plus descent
                    // below the centre, e.g. ascent -30 and descent 8 put it 11 pixels below
                    // Height/2, which centres the glyphs vertically.
                    textPaint.Color = view.BorderColor.ToAndroid();
                    textPaint.TextSize = view.FontSize * metrics.Density;
                    textPaint.TextAlign = Paint.Align.Center;

                // formula to calculate the vertical pixel 
                canvas.DrawText(view.Text, Width / 2f, Height / 2 - (textPaint.Descent() + textPaint.Ascent()) / 2, textPaint);
                path.Dispose();
               return result;
            }
            catch (Exception ex)
            {
                // On failure the canvas is returned to its state before this call; if the child
                // was already drawn its result is returned, otherwise the base class draws the
                // child without clipping.
                canvas.RestoreToCount(saveCount);
                Log.Warn(nameof(RoundedCornerViewRenderer), ex.ToString());
                if (drawnResult.HasValue)
                {
                    return drawnResult.Value;
                }
            }

            return base.DrawChild(canvas, child, drawingTime);
        }
    }
}
