/*
 * Zeroes the native control's padding on attach; detaching does not restore the previous padding.
 */
using Android.OS;
using Xamarin.Forms.Platform.Android;

namespace Brarovo.Solrivik.Droid.Effects
{
	public class RemovePaddingEffect : PlatformEffect
	{
		protected override void OnAttached()
		{
			Control.SetPadding(0, 0, 0, 0);
		}

		protected override void OnDetached()
		{
		}
	}
}
