/*
 * Measures multi-line text to the width of its widest line so wrapped text leaves no empty strip
 * on the right. After the normal measure, the widest line is found, rounded up, and used to
 * measure again at that exact width when it is narrower. For example, lines of 180.2 and 150
 * pixels inside a 240-pixel measure give a width of 181.
 */
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Widget;
using Brarovo.Solrivik.Comun.Controls;
using System;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;
using Math = System.Math;
using TextView = Android.Widget.TextView;

namespace Brarovo.Solrivik.Droid.Renderers
{
    public class TightFormTextView : Xamarin.Forms.Platform.Android.FormsTextView
    {
        public TightFormTextView(Context context) : base(context)
        {
        }

        public TightFormTextView(Context context, Android.Util.IAttributeSet attrs) : base(context, attrs)
        {
        }

        public TightFormTextView(Context context, Android.Util.IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        protected TightFormTextView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);

            MeasureSpecMode widthMode = View.MeasureSpec.GetMode(widthMeasureSpec);

            // An exact width from the parent is kept unchanged.
            if (widthMode != MeasureSpecMode.Exactly)
            {
                var layout = Layout;
                var lineCount = layout.LineCount;
                // A single line already wraps no extra space, so only multi-line text is
                // tightened.
                if (lineCount > 1)
                {
                    float textWidth = 0;

                    for (var i = 0; i < lineCount; i++)
                    {
                        textWidth = Math.Max(textWidth, layout.GetLineWidth(i));
                    }

                    var tightWidth = (int)Math.Ceiling(textWidth);

                    // The view can only shrink; a second measure never makes it wider than the
                    // first.
                    if (tightWidth < MeasuredWidth)
                        base.OnMeasure(View.MeasureSpec.MakeMeasureSpec(tightWidth, MeasureSpecMode.Exactly), heightMeasureSpec);
                }
            }
        }
    }
}
