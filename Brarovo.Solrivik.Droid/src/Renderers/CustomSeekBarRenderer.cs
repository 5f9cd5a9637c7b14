/*
 * Replaces the Android slider's thumb with an oval drawable and makes the track background
 * transparent, once, when the renderer first receives a CustomSeekBar.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Brarovo.Solrivik.Comun.Controls;
using Android.Graphics;
using Brarovo.Solrivik.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CustomSeekBar), typeof(CustomSeekBarRenderer))]
namespace Brarovo.Solrivik.Droid.Renderers
{
    public class CustomSeekBarRenderer : SliderRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Slider> e)
        {
            base.OnElementChanged(e);
            if (e == null) return;

            // A renderer reused for a later element returns here, so the thumb is set up only on
            // first attach.
            if (e.OldElement != null) return;
            if (e.NewElement == null) return;

            if (Control == null) return;

            var customSeekBar = (CustomSeekBar)Element;


            ShapeDrawable circle = new ShapeDrawable(new OvalShape());

            // With ThumbSize 0 the oval keeps no intrinsic size or bounds.
            if (customSeekBar.ThumbSize != 0)
            {
                // Truncated to whole pixels with no density conversion, e.g. 24.7 becomes 24.
                var heightWidth = (int)customSeekBar.ThumbSize;

                circle.SetIntrinsicHeight(heightWidth);
                circle.SetIntrinsicWidth(heightWidth);

                var width = heightWidth;
                var height = heightWidth;

                circle.SetBounds(0, 0, width, height);
            }
            Control.SetThumb(circle);
            Control.SetBackgroundColor(Android.Graphics.Color.Transparent);

        }

    }
}
