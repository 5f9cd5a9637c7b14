/*
 * Android effect that, when attached, copies an InStoriesButton's LetterSpacing onto the native
 * button, but only on Lollipop (API 21) and later, where Android letter spacing exists; it is set
 * only from OnAttached.
 */
using Android.OS;
using Android.Widget;
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms.Platform.Android;

namespace Brarovo.Solrivik.Droid.Effects.InStories
{
    public class InStoriesButtonLetterSpacingEffect : PlatformEffect
    {
        public Button Button
        {
            get { return Control as Button; }
        }

        protected override void OnAttached()
        {
            UpdateLetterSpacing();
        }

        protected override void OnDetached()
        {
        }

        private void UpdateLetterSpacing()
        {
            if (Element == null || Control == null) return;

            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                // Android spacing is in ems, so the value is divided by 10: LetterSpacing 5 gives
                // 0.5 em, and an element that is not an InStoriesButton gives 0.
                float letterSpacingEm = ((Element as InStoriesButton)?.LetterSpacing ?? 0) / 10f;
                Button.LetterSpacing = letterSpacingEm;
            }
        }
    }
}
