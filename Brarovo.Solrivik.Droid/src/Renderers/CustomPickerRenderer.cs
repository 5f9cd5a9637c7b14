/*
 * Strips the native picker's default background, margins and padding so the control sits flush
 * within its Forms layout.
 */
namespace Brarovo.Solrivik.Droid.Renderers
{
    using Android.Content;
    using Android.Graphics.Drawables;
    using Android.Views;
    using Xamarin.Forms;
    using Xamarin.Forms.Platform.Android;

    public class CustomPickerRenderer : PickerRenderer
    {
        public static void Init()
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);

            // Runs only when the renderer first gets an element, not when one element replaces
            // another.
            if (e != null && e.OldElement == null)
            {
                this.Control.Background = (Drawable)null;
                // One margin object, copied from the control's current parameters with every
                // margin set to zero, is shared by the renderer and its control.
                var marginParams = new ViewGroup.MarginLayoutParams(this.Control.LayoutParameters);
                marginParams.SetMargins(0, 0, 0, 0);
                this.LayoutParameters = marginParams;
                this.Control.LayoutParameters = marginParams;
                this.Control.SetPadding(0, 0, 0, 0);
                this.SetPadding(0, 0, 0, 0);
            }
        }
    }
}
