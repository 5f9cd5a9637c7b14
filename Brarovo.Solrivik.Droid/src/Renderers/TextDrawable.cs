/*
 * Fills its color and then draws one line of text from Pattern on top, using Pattern's color, size
 * and alignment. Pattern must be set before the first draw, because Draw reads it with no null
 * check.
 */
using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms;
using Android.Content.Res;
using Android.Util;
using Xamarin.Forms.Platform.Android;

namespace Brarovo.Solrivik.Droid.Renderers
{
    public class TextDrawable : ColorDrawable
    {
        private readonly Paint paint;

        public Pattern Pattern { get; set; }

        public TextDrawable(Android.Graphics.Color color) : base(color)
        {
            paint = new Paint();
            paint.AntiAlias = true;
            paint.SetStyle(Paint.Style.Fill);
            paint.TextAlign = Paint.Align.Left;
        }

        public override void Draw(Canvas canvas)
        {
            base.Draw(canvas);
            paint.Color = Pattern.TextColor.ToAndroid();
            // The size is in sp and is converted with the display metrics; a size of 0 or less
            // falls back to 12 sp.
            paint.TextSize = TypedValue.ApplyDimension(ComplexUnitType.Sp,
                                                        Pattern.TextSize > 0 ? Pattern.TextSize : 12f,
                                                         Forms.Context.Resources.DisplayMetrics);
            Rect textBounds = new Rect();
            paint.GetTextBounds(Pattern.Text, 0, Pattern.Text.Length, textBounds);
            int align = (int)Pattern.TextAlign;
            int x = Bounds.Left;
            // Bit 2 centers and bit 4 right-aligns; otherwise the text starts at the left edge.
            // For example, bounds 0 to 200 and text bounds 0 to 60 give x = 100 - 30 = 70.
            if ((align & 2) == 2)
            {
                x = Bounds.CenterX() - System.Math.Abs(textBounds.CenterX());
            }
            else if ((align & 4) == 4)
            {
                x = Bounds.Right - textBounds.Width();
            }
            // The baseline drops below the top by the text's height above it. Bit 16 centers the
            // text, and bit 32 raises the baseline from the bottom by the descent.
            int y = Bounds.Top + System.Math.Abs(textBounds.Top);
            if ((align & 16) == 16)
            {
                y = Bounds.CenterY() + System.Math.Abs(textBounds.CenterY());
            }
            else if ((align & 32) == 32)
            {
                y = Bounds.Bottom - System.Math.Abs(textBounds.Bottom);
            }

            canvas?.DrawText(Pattern.Text.ToCharArray(), 0, Pattern.Text.Length, x, y, paint);
        }
    }
}
