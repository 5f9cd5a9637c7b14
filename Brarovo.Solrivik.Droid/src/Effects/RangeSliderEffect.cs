/*
 * Tints an Android range slider with the color of the shared RangeSliderEffect attached to the
 * same element. That color becomes the control's active color and is also burned into new copies
 * of the normal and pressed thumb bitmaps. Nothing is undone on detach.
 */
using System.Linq;
using Android.Graphics;
using Android.Graphics.Drawables;
using Brarovo.Solrivik.Droid.Views;
using Brarovo.Solrivik.Comun.Effects;
using Xamarin.Forms.Platform.Android;
using AColor = Android.Graphics.Color;
using ColorExtensions = Xamarin.Forms.Platform.Android.ColorExtensions;

namespace Brarovo.Solrivik.Droid.Effects
{
    public class RangeSliderEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            // Get the Xamarin control representing the range-slider + effect parameters (activeColor)
            var effect = (Brarovo.Solrivik.Comun.Effects.RangeSliderEffect)Element.Effects.FirstOrDefault(e => e is Brarovo.Solrivik.Comun.Effects.RangeSliderEffect);
            if (effect != null)
            {
                // Modify the Android control
                var control = (RangeSliderControl)Control;
                AColor activeColor = ColorExtensions.ToAndroid(effect.Color);
                control.ActiveColor = activeColor;

                // Redefine pin image provided by the control (https://bugzilla.xamarin.com/show_bug.cgi?id=55361)
                BitmapDrawable thumbImage = new BitmapDrawable(control.ThumbImage);
                // SrcIn keeps the thumb's alpha shape and replaces its pixels with the active
                // color.
                thumbImage.SetColorFilter(new PorterDuffColorFilter(activeColor, PorterDuff.Mode.SrcIn));
                // The tinted drawable is rendered back into a bitmap of the original size, because
                // the control's thumb properties hold bitmaps rather than drawables.
                control.ThumbImage = ConvertToBitmap(thumbImage, control.ThumbImage.Width, control.ThumbImage.Height);

                BitmapDrawable thumbImagePressed = new BitmapDrawable(control.ThumbPressedImage);
                thumbImagePressed.SetColorFilter(new PorterDuffColorFilter(activeColor, PorterDuff.Mode.SrcIn));
                control.ThumbPressedImage = ConvertToBitmap(thumbImagePressed, control.ThumbPressedImage.Width, control.ThumbPressedImage.Height);
            }
        }

        protected override void OnDetached()
        {
            // Nothing is done here
        }

        private static Bitmap ConvertToBitmap(Drawable drawable, int widthPixels, int heightPixels)
        {
            // Drawing into a fresh ARGB_8888 bitmap keeps the tinted result independent of the
            // source image.
            Bitmap mutableBitmap = Bitmap.CreateBitmap(widthPixels, heightPixels, Bitmap.Config.Argb8888);
            Canvas canvas = new Canvas(mutableBitmap);
            drawable.SetBounds(0, 0, widthPixels, heightPixels);
            drawable.Draw(canvas);

            return mutableBitmap;
        }
    }
}
