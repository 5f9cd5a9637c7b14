/*
 * Adds top spacing to a layout when its shared SafeAreaPaddingEffect requests the Top option, and
 * restores the padding saved at attach when the effect is detached.
 */
using System.Linq;
using Android.Views;
using Brarovo.Solrivik.Comun.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Brarovo.Solrivik.Droid.Effects
{
	public class SafeAreaPaddingEffect : PlatformEffect
	{
		private Thickness _padding;

		protected override void OnAttached()
		{
			if (Element is Layout layout)
			{
				var effect = (Comun.Effects.SafeAreaPaddingEffect)Element.Effects.FirstOrDefault(e => e is Comun.Effects.SafeAreaPaddingEffect);
				if (effect != null)
				{
					var safeAreaOptions = effect.SafeAreaOptions;
					_padding = layout.Padding;
												
					if (safeAreaOptions == SafeAreaOptions.Top)
					{
						// Only the top edge grows, by a fixed 35 units, e.g. a top of 10 becomes
						// 45; any other option keeps the padding as it was.
						layout.Padding = new Thickness(_padding.Left, _padding.Top + 35, _padding.Right, _padding.Bottom);
						return;
					}

					layout.Padding = new Thickness(_padding.Left, _padding.Top, _padding.Right, _padding.Bottom);
				}
			}
		}

		protected override void OnDetached()
		{
			if (Element is Layout layout)
			{
				layout.Padding = _padding;
			}
		}
	}
}
