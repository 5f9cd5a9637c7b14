/*
 * Copies the element's Padding, read by reflection, onto the native control's padding, both at
 * attach and whenever Padding changes; failures are logged rather than thrown.
 */
using System;
using System.ComponentModel;
using Android.OS;
using Xamarin.Forms.Platform.Android;
using Brarovo.Solrivik.Comun;

namespace Brarovo.Solrivik.Droid.Effects
{
	public class PaddingEffect : PlatformEffect
	{
		readonly Logger log = LoggerFactory.GetLogger(typeof(PaddingEffect));
		
		protected override void OnAttached()
		{
			UpdatePadding();
		}

		protected override void OnDetached()
		{
		}

		protected override void OnElementPropertyChanged(PropertyChangedEventArgs args)
		{
			base.OnElementPropertyChanged(args);

			if (args != null && args.PropertyName == "Padding")
			{
				UpdatePadding();
			}
		}
		
		void UpdatePadding()
		{
			try
			{
				if (Element.GetType().GetProperty("Padding") != null)
				{
					var padding = (Xamarin.Forms.Thickness)Element.GetType().GetProperty("Padding").GetValue(Element);
					// Thickness values are truncated to whole pixels with no density conversion,
					// e.g. 10.7 becomes 10; an element whose Padding is not a Thickness fails the
					// cast and is only logged.
					Control.SetPadding((int)padding.Left, (int)padding.Top, (int)padding.Right, (int)padding.Bottom);
				}
			}
			catch (Exception ex)
			{
				log.WriteLine("Cannot set property on attached control. Error: " + ex.Message);
			}
		}
	}
}
