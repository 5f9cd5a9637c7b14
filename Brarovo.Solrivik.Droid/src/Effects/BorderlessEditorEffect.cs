/*
 * Removes the native Android background of the attached editor, which drops its default underline
 * and border.
 */
using Android.Graphics.Drawables;
using Xamarin.Forms.Platform.Android;

namespace Brarovo.Solrivik.Droid.Effects
{
	public class BorderlessEditorEffect : PlatformEffect
	{
		protected override void OnAttached()
		{
            Control.Background = null;
		}

		protected override void OnDetached()
		{
		}
	}
}
