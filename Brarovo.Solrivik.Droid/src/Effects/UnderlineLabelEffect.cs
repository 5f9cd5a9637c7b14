/*
 * Underlines a label's native text; the assignment replaces existing paint flags instead of
 * combining with them.
 */
using Android.Graphics;
using Android.Widget;
using Xamarin.Forms.Platform.Android;

namespace Brarovo.Solrivik.Droid.Effects
{
	public class UnderlineLabelEffect : PlatformEffect
	{
		protected override void OnAttached()
		{
			if (Control is TextView textView)
			{
				textView.PaintFlags = PaintFlags.UnderlineText;
			}
		}

		protected override void OnDetached()
		{
		}
	}
}
