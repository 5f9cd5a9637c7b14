/*
 * Applies the SecondaryColor resource as an icon tint to a cached image whose load fails, and
 * removes that tint when a load succeeds. Attaching subscribes to the image's Success and Error
 * events only when it has a non-empty loading placeholder. The tint is present exactly when an
 * IconTintColorEffectRouter sits in the image's Effects list, and both handlers check for it
 * before acting. Detaching unsubscribes.
 */
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms.Platform.Android;
using FFImageCache = FFImageLoading.Forms.CachedImage;
using FFImageCacheEvents = FFImageLoading.Forms.CachedImageEvents;
using Effect = Xamarin.Forms.Effect;
using System.Linq;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace Brarovo.Solrivik.Droid.Effects
{
	public class CachedImagePlaceholderThemingEffect : PlatformEffect
	{
		/// <summary>
		/// Set only when the handlers were subscribed, so OnDetached can tell whether there is
		/// anything to unsubscribe.
		/// </summary>
		private FFImageCache cachedImage;
		protected override void OnAttached()
		{
			if(Element is FFImageCache cache && cache.LoadingPlaceholder != null && !cache.LoadingPlaceholder.IsEmpty)
			{
				cachedImage = cache;

				cache.Success += CachedImage_Success;
				cache.Error += CachedImage_Error;
			}
		}

		protected override void OnDetached()
		{
			if(cachedImage == null)
				return;
			cachedImage.Success -= CachedImage_Success;
			cachedImage.Error -= CachedImage_Error;
		}

		private void CachedImage_Success(object sender, FFImageCacheEvents.SuccessEventArgs e)
		{
			RemoveTintColor();
		}

		private void CachedImage_Error(object sender, FFImageCacheEvents.ErrorEventArgs e)
		{
			SetTintColor();
		}
		
		private void SetTintColor()
		{
			if(!HasEffectTintColor(out _))
			{
				// The change is queued to the UI thread whatever thread raised the event, and it
				// is skipped when a tint router effect is already present.
				MainThread.BeginInvokeOnMainThread(() =>
				{
					cachedImage.SetDynamicResource(IconTintColorEffect.TintColorProperty, "SecondaryColor");
				});
			}
		}

		private void RemoveTintColor()
		{
			if(HasEffectTintColor(out var effects))
			{
				MainThread.BeginInvokeOnMainThread(() =>
				{
					cachedImage.RemoveDynamicResource(IconTintColorEffect.TintColorProperty);
					// Both the dynamic resource and the router effect are removed, so a later
					// error finds no router and applies the tint again.
					effects.Remove(effects.FirstOrDefault(f => f is IconTintColorEffectRouter));
				});
			}
		}

		private bool HasEffectTintColor(out IList<Effect> effects)
		{
			effects = cachedImage.Effects;
			return effects.Any(f => f is IconTintColorEffectRouter);
		}
	}
}
