/*
 * Sets the native button's letter spacing from a WeShareButton element's LetterSpacing when the
 * effect attaches.
 */
using System.Runtime;
using System.Security.Cryptography;
using Android.OS;
using Android.Widget;
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms.Platform.Android;

namespace Brarovo.Solrivik.Droid.Effects.WeShare
{
	public class WeShareButtonLetterSpacingEffect : PlatformEffect
	{
		public Button Button => Control as Button;

		protected override void OnAttached()
		{
			UpdateLetterSpacing();
		}

		protected override void OnDetached()
		{
			
		}
		
		private void UpdateLetterSpacing()
		{
			if (Element == null || Control == null)
			{
				return;
			}
			
			if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
			{
				// Dividing by ten converts to Android's em units, e.g. 1.5 gives 0.15; other
				// element types give null, which is applied as 0, and devices below API 21 are
				// skipped.
				var letterSpacing = (Element as WeShareButton)?.LetterSpacing / 10f;
				Button.LetterSpacing = letterSpacing.GetValueOrDefault();
			}
		}
	}
}
