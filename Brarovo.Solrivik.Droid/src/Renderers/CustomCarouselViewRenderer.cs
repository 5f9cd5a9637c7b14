/*
 * Extends the carousel renderer to turn its arrows on once items exist and to move the previous
 * and next arrow buttons to a lower Z. ShowAndSendToBackArrows sets ShowArrows when the control
 * has an ItemsSource. It then reads the nextBtn and prevBtn fields declared on
 * CarouselViewRenderer through reflection and sets both to Z -10. It runs when the view is
 * attached to a window and whenever the element reports a property change named
 * "FIX_AUTOSWIPE_ANDROID_BUG".
 */
using System.Reflection;
using System.ComponentModel;
using Android.Content;
using Android.Widget;
using CarouselView.FormsPlugin.Droid;
using Brarovo.Solrivik.Comun.Controls;

namespace Brarovo.Solrivik.Droid.Renderers
{
    public class CustomCarouselViewRenderer : CarouselViewControlRenderer
    {
        CustomCarouselViewControl CustomCarouselViewControl => Element as CustomCarouselViewControl;

        public CustomCarouselViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e?.PropertyName == "FIX_AUTOSWIPE_ANDROID_BUG")
            {
                ShowAndSendToBackArrows();
            }
        }

        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            // The result is true only when both buttons were found. If arrows are wanted and
            // either button is missing, the same step is queued once more on the main thread, so
            // it runs after the current work there.
            var arrowVisibilityBug = ShowAndSendToBackArrows();
            if (CustomCarouselViewControl.ShowArrows && !arrowVisibilityBug)
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                    {
                        ShowAndSendToBackArrows();
                    });
            }
        }

        private bool ShowAndSendToBackArrows() 
        {
            if(CustomCarouselViewControl?.ItemsSource != null)
            {
                CustomCarouselViewControl.ShowArrows = true;
            }
            var nextButton = typeof(CarouselViewRenderer).GetTypeInfo().GetDeclaredField("nextBtn").GetValue(this) as LinearLayout;
            var backButton = typeof(CarouselViewRenderer).GetTypeInfo().GetDeclaredField("prevBtn").GetValue(this) as LinearLayout;
            nextButton?.SetZ(-10);
            backButton?.SetZ(-10);
            return nextButton != null && backButton != null;
        }
    }
}
