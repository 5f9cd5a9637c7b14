/*
 * Centers the text of the native view, using Control when present and otherwise Container; a view
 * that is not a TextView is left unchanged.
 */
using Android.Views;
using Xamarin.Forms.Platform.Android;
using AView = Android.Views.View;
using AButton = Android.Widget.Button;

namespace Brarovo.Solrivik.Droid.Effects
{
    public class CenterTextEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            AView view = Control ?? Container;

            if (view is Android.Widget.TextView textView)
            {
                textView.Gravity = GravityFlags.Center;
            }
        }

        protected override void OnDetached()
        {
        }
    }
}
